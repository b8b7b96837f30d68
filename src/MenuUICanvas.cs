/// <summary>
/// Indexes of the menu panels in the menu scene's panel list.
/// </summary>
public enum MenuUICanvas
{
    MainMenu = 0,
    Pause = 1
}
