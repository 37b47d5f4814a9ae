/// <summary>
/// Names three music choices, with MUSUC_NONE holding the default zero.
/// </summary>
public enum MusicType
{
    MUSUC_NONE,
    MUSIC_MENU,
    MUSIC_PLAY
}
