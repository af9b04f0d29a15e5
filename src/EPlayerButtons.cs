/// <summary>
/// The ten player buttons: menu actions, world switching and four directions.
/// </summary>
public enum EPlayerButtons
{
    Confirm,
    Back,
    Pause,
    NextWorld,
    PrevWorld,
    SwitchSingleCoop,
    Up,
    Down,
    Left,
    Right
}
