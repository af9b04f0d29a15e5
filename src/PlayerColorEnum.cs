/// <summary>
/// The two players plus NONE. The example level's player is JIM.
/// </summary>
public enum PlayerColorEnum
{
    JIM,
    JOE,
    NONE
}
