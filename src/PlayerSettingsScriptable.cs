/*
 * Asset holding a movement speed and a linear drag, each paired with a bool flag.
 */
using UnityEngine;

[CreateAssetMenu]
public class PlayerSettingsScriptable : ScriptableObject
{
    public bool usePrefabMovementSpeed;
    public float movementSpeed;

    [Space(20f)]
    public bool usePrefabLinearDrag;
    public float linearDrag;
}
