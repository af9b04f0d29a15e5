/*
 * Pools AudioSource components on one persistent object for one-shot and looped sound effects.
 * Start sets up the singleton and collects the AudioSources already on the object. Each play
 * request takes the first source that isn't playing, or adds a new one configured with the default
 * volume and mixer group from the GameController-tagged object. Bank playback uses a
 * SoundsIDContainer, which Update looks for by tag until it finds one; until then, the bank calls
 * do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

public class SoundPoolController : MonoBehaviour
{
    public static SoundPoolController instance = null;
    List<AudioSource> sources;
    SoundsIDContainer container;
    /// <summary>
    /// Both properties search for the tagged GameController on every read, so each read depends on
    /// that object being present in the scene.
    /// </summary>
    private float getDefaultVolume => GameObject.FindGameObjectWithTag("GameController").GetComponent<GlobalSoundGameController>().startAudiosourceVolume;
    private AudioMixerGroup getDefaultAudioMixer => GameObject.FindGameObjectWithTag("GameController").GetComponent<GlobalSoundGameController>().soundGroup;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        initSoundController();
    }

    /// <summary>
    /// Uses the default volume and plays once unless looped is set; the loop flag stays on that
    /// source until getFreeSlot hands it out again.
    /// </summary>
    public void playSound(AudioClip audioClip, bool looped = false)
    {
        var s = getFreeSlot();
        s.volume = getDefaultVolume;
        s.clip = audioClip;
        s.loop = looped;
        s.Play();
    }

    public void playSoundFromBank(SoundType type1, SoundType type2, float intensity)
    {
        if (container == null)
        {
            return;
        }
        var s = getFreeSlot();
        s.clip = container.getRandomClip(type1, type2);
        // When the bank has no clip for the pair, the slot is left with a null clip and nothing
        // plays.
        if (s.clip == null)
        {
            return;
        }
        // intensity is used directly as the AudioSource volume.
        s.volume = intensity;
        s.Play();
    }

    private void initSoundController()
    {
        sources = new List<AudioSource>();
        foreach (AudioSource source in GetComponents<AudioSource>())
        {
            sources.Add(source);
        }
    }
    void Update()
    {
        if (container == null)
        {
            if (GameObject.FindGameObjectWithTag("SoundContainer") != null)
            {
                container = GameObject.FindGameObjectWithTag("SoundContainer").GetComponent<SoundsIDContainer>();
            }
        }
    }
    AudioSource getFreeSlot()
    {
        // The pool grows and never shrinks: a new source is added only when every existing one is
        // busy.
        AudioSource source = sources.FirstOrDefault(i => !i.isPlaying);
        //not enough
        if (source == null)
        {
            source = createNewSource();
        }
        // A source that last played a loop plays once unless the caller loops it again.
        source.loop = false;
        return source;
    }
    AudioSource createNewSource()
    {
        // New sources live on this persistent object, so they survive scene loads along with the
        // pool.
        var source = this.gameObject.AddComponent<AudioSource>();
        source.volume = this.getDefaultVolume;
        source.outputAudioMixerGroup = this.getDefaultAudioMixer;
        source.playOnAwake = false;
        sources.Add(source);
        return source;
    }
    public void playSoundFromBank(SoundType type1, SoundType type2)
    {
        if (container == null)
        {
            return;
        }
        var s = getFreeSlot();
        s.clip = container.getRandomClip(type1, type2);
        s.volume = this.getDefaultVolume;
        s.Play();
    }
    public void stopClip(AudioClip clip)
    {
        foreach (var source in this.sources)
        {
            if (source.clip == null)
            {
                continue;
            }
            // Matching is by clip name, so any playing source whose clip has the same name is
            // stopped too.
            if (source.clip.name == clip.name)
            {
                source.Stop();
            }
        }
    }
    public void playSound(AudioSource audioSource)
    {
        var s = getFreeSlot();
        s = audioSource;
        s.Play();
    }
    public void playSound(AudioClip audioClip, float volume)
    {
        var s = getFreeSlot();
        s.volume = volume;
        s.clip = audioClip;
        s.Play();
    }
    public void resetClips()
    {
        float volume = this.getDefaultVolume;
        // Clears each source's clip and restores the default volume; sources that are currently
        // playing are not stopped.
        foreach (var source in sources)
        {
            source.clip = null;
            source.volume = volume;
            source.playOnAwake = false;
        }
    }
    public void stopAllSounds()
    {
        // The playing sources are collected first, then stopped one by one.
        var listOfSourcesToStop = this.sources.FindAll(i => i.isPlaying);
        foreach (var s in listOfSourcesToStop)
        {
            s.Stop();
        }
    }
}
