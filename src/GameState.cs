/// <summary>
/// Phases of a game, numbered 0 to 3 in declaration order.
/// </summary>
public enum GameState
{
    Menu,
    Playing,
    Stoped,
    Ended
}
