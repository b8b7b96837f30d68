public static class Castle
{
    public static void Build() { }
}
