/*
 * Holds the scene's game mode; the walkthrough objective finds this component by tag to detect
 * laboratory mode.
 */
using UnityEngine;

public class GameModeTypePicker : MonoBehaviour {

    public GameModeType gameMode;
}
