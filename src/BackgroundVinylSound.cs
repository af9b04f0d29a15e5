/*
 * Plays a looping vinyl-noise clip and, after a random pause, one clip at a time from musicBits.
 * Both sounds fade out when the ProCamera2D exit transition starts. Update counts betweenMusTime
 * down, and when it reaches zero it picks and starts a new clip. waitingForEndSong then blocks
 * Update until waitForPickNextSong has waited out the clip's length and drawn a new pause. Start
 * has to run before an exit transition begins, because it wires muteSounds and sets the fade
 * speed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BackgroundVinylSound : MonoBehaviour {

    public VinylEffectGlobalSettingsContainer vinylsContainer;

    public List<AudioClip> musicBits;

    public float minMusicTime;
    public float maxMusicTime;

    [Header("Audio Sources")]

    public AudioSource vinylSource;

    public AudioSource musicBitsSource;


    private float fadeSoundSpeed;

    private int musicBitsIndex;

    private float betweenMusTime;

    private bool waitingForEndSong;

    // Use this for initialization
    void Start () {
        vinylSource.clip = vinylsContainer.getRandomVinylClip();
        vinylSource.Play();

        // The first pick is compared with musicBitsIndex, which still holds its default 0, so with
        // two or more clips the first clip played is never index 0.
        musicBitsIndex = getRandomClipIndex();

        betweenMusTime = getNextMusTime();

        vinylSource.loop = true;

        musicBitsSource.playOnAwake = false;


        // Plain assignment replaces any handler already stored in OnTransitionExitStarted instead
        // of adding to it.
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2DTransitionsFX.Instance.OnTransitionExitStarted
            = muteSounds;
        // Inverse of the exit duration, for example a 0.5 second exit gives 2.
        fadeSoundSpeed = 1f / Com.LuisPedroFonseca.ProCamera2D.ProCamera2DTransitionsFX.Instance.DurationExit;
	}

    // Update is called once per frame
    void Update()
    {
        if (waitingForEndSong) return;

        betweenMusTime -= Time.deltaTime;


        // The Count check keeps an empty list from being indexed. Without it the timer only keeps
        // going further below zero.
        if(betweenMusTime <= 0 && musicBits.Count != 0)
        {
            musicBitsIndex = getRandomClipIndex();
            musicBitsSource.clip = musicBits[musicBitsIndex];
            musicBitsSource.Play();

            waitingForEndSong = true;
            StartCoroutine(waitForPickNextSong(musicBitsSource.clip.length));

        }
        
    }

    int getRandomClipIndex()
    {
        // With zero or one clip the index is always 0, so the recursive redraw below is never
        // needed.
        if (musicBits.Count <= 1) return 0;

        int index = Random.Range(0, musicBits.Count);

        // Redraws until the index differs from the last one, so with two or more clips the same
        // clip never plays twice in a row.
        if (musicBitsIndex == index)
            return getRandomClipIndex();

        return index;


    }

    float getNextMusTime()
    {
       return  Random.Range(minMusicTime, maxMusicTime);
    }

    void muteSounds()
    {
        StartCoroutine(fadeSoundCoroutine(vinylSource));
        StartCoroutine(fadeSoundCoroutine(musicBitsSource));
    }

   IEnumerator fadeSoundCoroutine(AudioSource s)
    {
        yield return new WaitForAudioFadeOut(s, fadeSoundSpeed);
    }

    IEnumerator waitForPickNextSong(float t)
    {
     
        yield return new WaitForSeconds(t);
        // The next pause only starts counting once the clip has ended.
        betweenMusTime = getNextMusTime();
        waitingForEndSong = false; 
    }
}
