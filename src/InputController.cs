/*
 * Finds the object tagged InputController during Awake and keeps its NXInputModule in inputScheme,
 * logging an error when none exists.
 */
using UnityEngine;

public class InputController : MonoBehaviour {

    public NXInputModule inputScheme;

    private void Awake(){
        if (GameObject.FindGameObjectWithTag("InputController") == null)
        {
            Debug.LogError("There is no input controller on scene!");
        }
        else {
            this.inputScheme = GameObject.FindGameObjectWithTag("InputController").GetComponent<NXInputModule>();
        }
    }
}
