/// <summary>
/// The Scene.Run value of the pause screen, which SceneControl.Pause sets.
/// </summary>
public class PauseType {
    public const int BePause = 6;
}
