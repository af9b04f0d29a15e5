/*
 * At startup, optionally copies the template progression into the game-flow progression, then
 * sends the game through the loading scene to load the current level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CustomLevelTemplateRun : MonoBehaviour
{

    public LevelProgressionContainer gameFlow;
    public LevelProgressionContainer template;
    public bool loadTemplate;

    public string loadingSceneName = "LoadingScene";

    void Awake()
    {
        if(loadTemplate && template)
        {
            gameFlow.CopyFromTemplate(template);
        }
        LoadingSceneController.LoadScene(LoadingType.ActualLevel);
    }

    void Update()
    {

    }
}
