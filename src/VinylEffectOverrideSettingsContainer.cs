/*
 * Asset holding an optional per-clip vinyl noise setting: clip name, switch-off flag and volume.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Vinyl effect/Vinyl override settings")]
public class VinylEffectOverrideSettingsContainer : ScriptableObject
{
    public bool noiseTurnedOff;
    public string audioClipName;
    [Range(0f, 1f)]
    public float overrideVolume;

}
