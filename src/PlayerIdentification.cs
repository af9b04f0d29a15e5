/*
 * Carries a PlayerColorEnum value set in the Inspector for a player object.
 */
using UnityEngine;

public class PlayerIdentification : MonoBehaviour
{
    public PlayerColorEnum playerType;

}
