/*
 * Maps pairs of sound types to lists of clips. getRandomClip matches a pair in either order, takes
 * the first matching entry, picks a random clip from it and returns null when nothing matches.
 * getFirstClip needs an exact-order match and returns that entry's first clip.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class SoundsIDContainer : MonoBehaviour {

    [Serializable]
    public class SoundID
    {
        public SoundType firstSoundType;
        public SoundType secondSoundType;
        public List<AudioClip> sourceSounds;
        
    }

    public List<SoundID> soundID;

    public AudioClip getFirstClip(SoundType firstType, SoundType secondType)
    {
        // Find returns null when no entry matches, so reading sourceSounds then throws.
        return soundID.Find(x => x.firstSoundType == firstType && x.secondSoundType == secondType).sourceSounds[0];
    }

    public AudioClip getRandomClip(SoundType firstType, SoundType secondType)
    {
        foreach (var item in soundID)
        {
            if((firstType == item.firstSoundType && secondType == item.secondSoundType) || (firstType == item.secondSoundType && secondType == item.firstSoundType)) {
                if(item.sourceSounds.Count == 1) {
                    return item.sourceSounds[0];
                }
                else {
                    // The integer overload of Random.Range excludes the upper bound, so indices
                    // run from 0 to Count-1.
                    return item.sourceSounds[UnityEngine.Random.Range(0,item.sourceSounds.Count)];
                }
            }
        }
        return null;
    }
}
