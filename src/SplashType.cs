/// <summary>
/// Orders level loading against fade-out in two ways, the first being default.
/// </summary>
public enum SplashType
{
    LoadNextLevelThenFadeOut,
    FadeOutThenLoadNextLevel
}
