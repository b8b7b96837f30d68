/// <summary>
/// Indexes of the in-game panels in the menu scene's panel list, after the menu panels.
/// </summary>
public enum GameUICanvas
{
    GameUI = 2,
    GameComplete = 3
}
