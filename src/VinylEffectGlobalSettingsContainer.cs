/*
 * Asset holding the vinyl noise clips and their shared volume, read by the music manager.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Vinyl effect/Vinyl global settings")]
public class VinylEffectGlobalSettingsContainer : ScriptableObject
{
    public List<AudioClip> vinylClips;
    [Range(0f, 1f)]
    public float vinylVolume;

    public AudioClip getRandomVinylClip(){
        // The int overload's upper bound is exclusive, so the index stays within the list.
        return this.vinylClips[Random.Range(0, this.vinylClips.Count)];
    }
}
