/// <summary>
/// Indexes into CameraChanger's camera list.
/// </summary>
public enum MainCamera
{
    GameCamera = 0,
    MainMenuCamera = 3
}
