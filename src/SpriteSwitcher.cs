/*
 * Cycles a SpriteRenderer through spritesToChange in order, wrapping back to the first. In Regular
 * mode it changes every timeToChange seconds. In Random mode it waits a random interval between
 * minTimeToChange and maxTimeToChange, drawn again after each change. Start shows the first
 * sprite, and with fewer than two sprites Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Classs for changing the sprite of the Object
/// </summary>

public class SpriteSwitcher : MonoBehaviour {

    public enum ChangeMode
    {
        Regular,
        Random,

    }

    public List<Sprite> spritesToChange;


    public ChangeMode changeMode;


    [Header("Regular change time")]
    public float timeToChange;

    [Header("Rangom change time")]
    public float minTimeToChange;
    public float maxTimeToChange;

    private SpriteRenderer sr;

    private float randomedTime;

    private int spriteIndex;

    private float t;

    // Use this for initialization
    void Start () {

        spriteIndex = 0;
        
        sr = GetComponent<SpriteRenderer>();
        if (spritesToChange.Count > 0)
            sr.sprite = spritesToChange[0];

        // Draws the first random interval, so the Random mode has a limit before its first change.
        randomedTime = Random.Range(minTimeToChange, maxTimeToChange);
	}
	
	// Update is called once per frame
	void Update () {

        if (spritesToChange.Count == 0 || spritesToChange.Count == 1)
        {
            return;
        }
        switch (changeMode)
        {
            case ChangeMode.Regular:
                {
                    changeSpriteRegulary();
                    break;
                }
            case ChangeMode.Random:
                {
                    changeSpriteRandom();
                    break;
                }
        }
      
    }

    void changeSpriteRegulary()
    {
        t += Time.deltaTime;
        // t resets to 0 rather than subtracting the limit, so any time past the limit in that
        // frame is dropped.
        if(t > timeToChange)
        {
            t = 0;

            changeSpriteIndex();
        }
    }

    void changeSpriteRandom()
    {
        t += Time.deltaTime;
        // The interval is redrawn only when a change happens, so each gap between sprites gets its
        // own random length.
        if(t > randomedTime)
        {
            randomedTime = Random.Range(minTimeToChange, maxTimeToChange);

            t = 0;
            changeSpriteIndex();
        }
    }


    void changeSpriteIndex()
    {
        spriteIndex++;
        // Example: with three sprites the index goes 1, 2, then wraps to 0.
        if(spriteIndex > spritesToChange.Count - 1)
        {
            spriteIndex = 0;
        }

        sr.sprite = spritesToChange[spriteIndex];

    }
}
