/// <summary>
/// Tag strings. The first three equal tags the example scenes set.
/// </summary>
public static class Tags
{
    public const string GAME_CONTROLLER_TAG = "GameController";
    public const string ROOM_OBJECT_TAG = "Room";
    public const string INGAME_MENU_TAG = "IngameMenu";
    public const string GAME_MODE_TYPE_CONTROLLER = "GameModeTypeController";
}
