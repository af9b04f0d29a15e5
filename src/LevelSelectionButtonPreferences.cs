/*
 * Holds button sprites and the pulse animator that selection buttons fetch from the root object.
 */
using UnityEngine;

public class LevelSelectionButtonPreferences : MonoBehaviour {

    public Sprite disabledButtonImg;
    public Sprite enabledButtonImg;

    public RuntimeAnimatorController buttonAnimation;
    public float pulsingSpeed;
    public float pulsingTime;
}
