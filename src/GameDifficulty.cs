/// <summary>
/// Difficulty levels in rising order, with values 0, 1 and 2.
/// </summary>
public enum GameDifficulty
{
    Easy,
    Medium,
    Hard
}
