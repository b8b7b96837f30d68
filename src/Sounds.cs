/// <summary>
/// Indexes into SoundPlayer's sound list.
/// </summary>
public enum Sounds
{
    Theme = 0,
    Release
}
