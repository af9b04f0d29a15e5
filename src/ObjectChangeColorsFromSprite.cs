using UnityEngine;

/// <summary>
/// Class to regulary change object's color
/// </summary>
public class ObjectChangeColorsFromSprite : MonoBehaviour {

    public Color firstColor;

    public Color secondColor;

    public float timeToChange;

    private Color colorToChange;

    private SpriteRenderer sr;

	// Use this for initialization
	void Start () {

        sr = GetComponent<SpriteRenderer>();
        // The starting colour is read but overwritten on the first Update.
        colorToChange = sr.color;
    }
	
	// Update is called once per frame
	void Update () {

        // PingPong runs from 0 to timeToChange, but Lerp clamps t at 1, so values above 1 hold on
        // secondColor; timeToChange of 1 gives a full smooth swing.
        colorToChange = Color.Lerp(firstColor, secondColor, Mathf.PingPong(Time.time, timeToChange));
        sr.color = colorToChange;

    }


}
