/// <summary>
/// The four game modes, numbered 0 to 3 in declared order.
/// </summary>
public enum GameModeType
{
    Singleplayer,
    Coop,
    Minigame,
    Laboratory
}
