/// <summary>
/// A level's objective kinds: classic, collect and time trial.
/// </summary>
public enum LevelObjectiveType
{
    Classic,
    Collect,
    TimeTrial
}
