/// <summary>
/// Seven targets for loading: levels, selection screens, main menu.
/// </summary>
public enum LoadingType
{
    NextLevel,
    ActualLevel,
    LevelSelectionScreen,
    MinigamesSelectionScreen,
    CustomLevelById,
    CustomLevelBySceneName,
    MainMenu
}
