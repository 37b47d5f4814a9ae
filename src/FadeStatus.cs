/// <summary>
/// Lists four fade states, with Paused as the zero-valued default.
/// </summary>
public enum FadeStatus
{
    Paused,
    FadeIn,
    FadeWaiting,
    FadeOut
}
