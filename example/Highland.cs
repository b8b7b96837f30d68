public static class Highland
{
    public static void Build() { }
}
