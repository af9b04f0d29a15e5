/*
 * Counts presses of deleteKey and shows the count; on the tenth press it loads the main menu and
 * deletes the save file. Start appends the key's name to infoText once.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class DebugDeleteSaveFile : MonoBehaviour
{
    public Text counterText;
    public Text infoText;
    private int numberOfClicks;
    private InputController inputController;

    [FormerlySerializedAs("deleteButton")]
    public KeyCode deleteKey = KeyCode.K;
    public EPlayerButtons switchDeleteKey = EPlayerButtons.NextWorld;
    
    void Start ()
    {
        numberOfClicks = 0;
        infoText.text += deleteKey.ToString();
        counterText.text = numberOfClicks.ToString();
        inputController = GameObject.FindGameObjectWithTag("GameController")
            .GetComponent<InputController>();
    }
	
    void Update ()
    {
        if (Input.GetKeyDown(deleteKey))
        {
            numberOfClicks++;
            counterText.text = numberOfClicks.ToString();
                
            // The counter is never reset here, so every press from the tenth onward repeats the
            // load and delete.
            if (numberOfClicks >= 10)
            {
                LoadingSceneController.LoadScene(LoadingType.MainMenu);
                SaveControllerSingleton.Instance.deleteSaveFile();
            }
        }
    }
}
