/// <summary>
/// Village difficulty; the value is the Player's level index.
/// </summary>
public enum GamePlayLevel
{
    Normal,
    Hard,
    ExtraHard
}
