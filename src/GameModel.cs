/// <summary>
/// Lists three game modes, one value for each way of playing.
/// </summary>
public enum GameModel
{
    LEVEL,
    ENDLESS,
    TIME_ATTACK
}
