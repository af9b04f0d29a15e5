/// <summary>
/// Values of a level's save entries: what the player has reached in it.
/// </summary>
public enum ObjectivesCount
{
    LEVELS_UNLOCKED_SP = 0,
    LEVELS_COMPLETED_SP = 1,
    COLLECT = 2,
    TIME_TRIAL = 3,
    LEVELS_UNLOCKED_MP = 4,
    LEVELS_COMPLETED_MP = 5
}
