/*
 * Shows a random crash word above the furniture when its FurnitureProperties raises dmgEvent. The
 * text floats upward for floatDuration seconds, then goes back to its start height and is cleared.
 * floatTriggered drives the motion in Update and also blocks new words while one is showing.
 * LateUpdate restores the canvas rotation every frame, so the text stays upright as the object
 * turns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class to display feedback -> damage
/// </summary>
public class DmgPoppupIndicator : MonoBehaviour {
    
    public float floatSpeed;
    public float floatDuration;

    private string[] crashText = {"POW!","BLAM!","BOOM!","SMASH!" };

    private Canvas canv;
    private Text value;

    private FurnitureProperties fp;

    private RectTransform rectT;

    private Vector3 defaultPos;

    private bool floatTriggered;

    private Quaternion defRotation;

    // Use this for initialization
    void Start () {
        floatTriggered = false;

        fp = GetComponent<FurnitureProperties>();

        
        canv = GetComponentInChildren<Canvas>();
        rectT = canv.GetComponent<RectTransform>();
        value = canv.gameObject.GetComponentInChildren<Text>();

        value.text = string.Empty;

        fp.dmgEvent += dmgAction;

        defRotation = transform.rotation;
        defaultPos = transform.position;

    }

    void dmgAction(float magnutide)
    {
        // The magnitude is scaled by 10 and truncated, so a hit of 0.09 gives 0 and shows nothing,
        // while 0.25 gives 2.
        int scaledMagnitude = (int)(magnutide * 10);
        if (scaledMagnitude == 0) return;
        
        
        // Hits that arrive while a word is already floating are ignored rather than queued.
        if (!floatTriggered)
        {
            floatTriggered = true;
            this.value.text = crashText[Random.Range(0, crashText.Length)];
            
            StartCoroutine(notificationCoroutine());
        }
    }

    // Update is called once per frame
    void Update () {
		if(floatTriggered)
        {
            this.value.transform.position
                += new Vector3(0, floatSpeed) * Time.deltaTime;
        }
	}

    void LateUpdate()
    {
        rectT.rotation = defRotation;
    }
 

    IEnumerator notificationCoroutine()
    {
        yield return new WaitForSeconds(floatDuration);
        // Puts x back under the object's current position and y back to the height recorded in
        // Start.
        this.value.transform.position = new Vector3(transform.position.x, 
            defaultPos.y);
        floatTriggered = false;
        value.text = string.Empty;

    }
}
