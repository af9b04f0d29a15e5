using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// //this is a left over from a previous level pick ill leave it around to avoid breaking anything
/// </summary>
public class UITopTextChallengesBase : MonoBehaviour
{

    protected ObjectivePicker objectivePicker;

    
    protected Text textToDisplay;
    protected GameObject player;

    // Use this for initialization
    protected virtual void Start()
    {
        objectivePicker = GameObject.FindGameObjectWithTag("GameController").GetComponent<ObjectivePicker>();
        textToDisplay = GetComponent<Text>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
