using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DeathmatchUISetFragCounter : MonoBehaviour {

    Text fragText;
    
	// Use this for initialization
	void Start () {
        fragText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        // Refreshed every frame so it follows changes made by the picker buttons.
        fragText.text = DeathmatchController.FragLimit.ToString();
	}
}
