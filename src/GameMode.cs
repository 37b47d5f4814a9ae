/// <summary>
/// Picks between Level and Challenge play, defaulting to Level (zero).
/// </summary>
public enum GameMode
{
    Level,
    Challenge
}
