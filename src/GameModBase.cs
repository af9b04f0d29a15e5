/*
 * Counts the active Player-tagged objects again on every read.
 */
using UnityEngine;

public class GameModBase : MonoBehaviour {
    protected int NumberOfPlayers {
        get {
            return GameObject.FindGameObjectsWithTag("Player").Length;
        }
    }
}
