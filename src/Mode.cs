/// <summary>
/// Separates Game from Editor operation, and an unset value means Game.
/// </summary>
public enum Mode
{
    Game,
    Editor
}
