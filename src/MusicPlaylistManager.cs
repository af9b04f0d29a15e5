/*
 * Keeps one background-music player alive across scene loads and chooses a playlist for each
 * world. Awake keeps the first instance and adds a second AudioSource for looping vinyl noise. It
 * then builds the first playlist and subscribes to scene loads. On each load, the code ignores the
 * loading scene, fades out and blocks music on muted scenes, or rebuilds the playlist when the
 * world prefix changes. Update starts the next clip whenever the main source stops, and every new
 * track restarts the vinyl noise with a random clip. The playlist, track index, block flag and
 * prefix are static, so they outlive any single instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MusicPlaylistManager : MonoBehaviour
{

    /// <summary>
    /// One entry per world: scene names starting with worldId use its clips, and cutscene marks an
    /// entry that keeps an existing playlist.
    /// </summary>
    [System.Serializable]
    public class ScenesSoundContainer
    {
        public bool cutscene;
        public string worldId;
        public AudioClip[] musicbg;
    }
    [Header("Music worlds selector")]
    [SerializeField]
    public List<ScenesSoundContainer> scenesMusicSelector;
    [Header("Other settings")]
    public List<string> muteOnScenes;
    public string loadingSceneName;
    public float fadeSpeed;
    [Header("Vinyl noise settings")]
    public VinylEffectGlobalSettingsContainer vinylGlobalSettings;
    public List<VinylEffectOverrideSettingsContainer> overrideSettings;

    /// <summary>
    /// Static, so the position in the playlist carries over scene loads and playlist rebuilds;
    /// playMusic wraps it back to zero.
    /// </summary>
    static int musicIndex = 0;
    static MusicPlaylistManager instance;
    public static MusicPlaylistManager Instance { get {
            return instance;
        }
        set
        {}
    }
    public AudioSource audioSource { get; private set; }
    private static float startVolume;
    static List<AudioClip> actualClips;
    static string actualWorldPrefix = "%%%";
    /// <summary>
    /// While true, Update starts no new tracks; stopSound sets and clears it.
    /// </summary>
    private static bool blockedScene = false;
    private List<AudioClip> clipsForDebugView;

    private AudioSource vinylNoise;
    [Range(0f, 1f)]
    public float hushedVolumeOnEndGameScreen = 0.2f;
    private void Awake()
    {
        // A second copy, for example one placed in a later scene, destroys itself, so only the
        // first instance plays and handles scene loads.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        audioSource = GetComponent<AudioSource>();
        // Captured once here; Update restores this volume before each new track.
        startVolume = audioSource.volume;
        if (vinylNoise == null)
        {
            vinylNoise = gameObject.AddComponent<AudioSource>();
            vinylNoise.outputAudioMixerGroup = audioSource.outputAudioMixerGroup;
            vinylNoise.playOnAwake = false;
        }
        DontDestroyOnLoad(gameObject);
        actualClips = new List<AudioClip>();
        createWorldPlaylist();
        // Only the surviving instance reaches this subscription, so each scene load is handled
        // once.
        SceneManager.sceneLoaded += OnSceneLoad;
    }
    private void OnSceneLoad(Scene scene, LoadSceneMode loadSceneMode)
    {
        if (actualWorldPrefix == string.Empty || actualWorldPrefix == string.Empty)
        {
            actualWorldPrefix = MechanicsHelper.getWorldPrefix();
        }
        //dont check
        if (MechanicsHelper.getLevelName() == loadingSceneName)
            return;

        // On a muted scene the playlist is left untouched, and the music stays faded out.
        if (stopSound())
            return;

        // The playlist is rebuilt only when the world changes, so levels inside one world keep the
        // same shuffled order and track index.
        if (actualWorldPrefix != MechanicsHelper.getWorldPrefix())
        {
            actualWorldPrefix = MechanicsHelper.getWorldPrefix();
            createWorldPlaylist();
        }
    }
    private void assignWorldPrefix()
    {
        // The loop does not break, so when several worldIds match the scene name, the last one in
        // the list wins; with no match the prefix stays as it was.
        foreach (var a in scenesMusicSelector)
        {
            if (SceneManager.GetActiveScene().name.StartsWith(a.worldId))
            {
                actualWorldPrefix = a.worldId;
            }
        }
    }
    private void createWorldPlaylist()
    {
        //GAME MODE LAB//
        if (GameObject.FindGameObjectWithTag("GameModeTypeController") != null) //when in lab or mange buddies
        {
            var gameModeController = GameObject.FindGameObjectWithTag("GameModeTypeController").GetComponent<GameModeTypePicker>();
            // In those modes, music that is already playing is kept and the playlist is not
            // rebuilt.
            if (audioSource.isPlaying)
            {
                return;
            }
            if (gameModeController.gameMode == GameModeType.Laboratory
                || gameModeController.gameMode == GameModeType.Minigame)
            {
                // Lab and minigame modes pool the clips of every world into one list, although the
                // loop below may still replace it with one world's clips.
                actualClips.Clear();
                foreach (var x in scenesMusicSelector)
                {
                    actualClips.AddRange(x.musicbg);
                }
            }
        }
        assignWorldPrefix();
        //populate based on given prefix id of world
        foreach (var item in scenesMusicSelector)
        {
            //2nd time - already known world thus cutscene bg kept as is
            if (item.worldId == actualWorldPrefix && item.cutscene && actualClips.Count != 0) //only pause music when its first time playing its active (cutscene)
                return;
            else if (item.worldId == actualWorldPrefix)
            {
                // A matching non-cutscene entry replaces the whole list and shuffles it, so with
                // several such entries the last one wins.
                actualClips.Clear();
                actualClips.AddRange(item.musicbg);
                Randomize(actualClips);
            }
        }
        // This assigns the same list object, not a copy, so later changes to actualClips show here
        // too.
        clipsForDebugView = actualClips;
    }
    public static void Randomize<T>(T[] items)
    {
        System.Random rand = new System.Random();

        // For each spot in the array, pick
        // a random item to swap into that spot.
        for (int i = 0; i < items.Length - 1; i++)
        {
            int j = rand.Next(i, items.Length);
            T temp = items[i];
            items[i] = items[j];
            items[j] = temp;
        }
    }
    public static void Randomize<T>(List<T> items)
    {
        System.Random rand = new System.Random();

        // For each spot in the array, pick
        // a random item to swap into that spot.
        for (int i = 0; i < items.Count - 1; i++)
        {
            int j = rand.Next(i, items.Count);
            T temp = items[i];
            items[i] = items[j];
            items[j] = temp;
        }
    }
    void Update()
    {
        if (actualClips == null)
            return;
        if (actualClips.Count == 0)
            return;
        if (blockedScene)
            return;
        // In debug builds, M skips straight to the next track.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.M))
        {
            playMusic();
        }
        //check and play next song
        if (!audioSource.isPlaying)
        {
            audioSource.volume = startVolume;
            playMusic();
        }
    }
    /// <summary>
    /// Returns true when the caller should stop handling the scene: when there is no main source,
    /// or when the level name is in muteOnScenes, in which case both sources fade out and the block
    /// is set. Otherwise it clears the block and returns false.
    /// </summary>
    private bool stopSound()
    {
        //dont work with end game on credits
        if (audioSource == null)
        {
            return true;
        }
        //make blocked until song is finished
        if (!audioSource.isPlaying)
        {
            blockedScene = true;
        }
        foreach (var a in muteOnScenes)
        {
            //once per wnd level
            if (a == MechanicsHelper.getLevelName())
            {
                // The music and the vinyl noise fade in parallel at the same speed, and each
                // source stops once its own fade finishes.
                StartCoroutine(fadeoutSong(audioSource, this.fadeSpeed));
                StartCoroutine(fadeoutSong(vinylNoise, this.fadeSpeed));
                blockedScene = true;
                return true;
            }
            else
            {
                blockedScene = false;
            }
        }
        blockedScene = false;
        return false;
    }
    private IEnumerator fadeoutSong(AudioSource a, float s)
    {
        yield return new WaitForAudioFadeOut(a, s);
        a.Stop();
    }
    /// <summary>
    /// clipL is passed on unchanged to the end-level wait, along with the hushed volume and
    /// startVolume.
    /// </summary>
    public void adjustEndGameScreenMusicVolume(float clipL)
    {
        StartCoroutine(waitEndGameForClipToEnd(clipL));
    }
    private IEnumerator waitEndGameForClipToEnd(float clipL)
    {
        yield return new WaitForMusicOnEndLevel(audioSource, clipL, this.hushedVolumeOnEndGameScreen, startVolume, 4f);
    }
    private void playMusic()
    {
        // Wraps the index when it has passed the end, including when the playlist shrank: with 2
        // clips and an index of 4, playback restarts at 0.
        if (musicIndex > actualClips.Count - 1)
        {
            musicIndex = 0;
        }
        audioSource.clip = actualClips[musicIndex];
        audioSource.Play();
        // Every track change picks a new random vinyl clip, so the noise changes along with the
        // music.
        pickVinylEffect();
        musicIndex++;
    }
    private void pickVinylEffect()
    {
        vinylNoise.clip = vinylGlobalSettings.getRandomVinylClip();
        // The noise loops on its own source and runs under the track until it is restarted or
        // faded out.
        vinylNoise.loop = true;
        vinylNoise.volume = vinylGlobalSettings.vinylVolume;
        vinylNoise.Play();
    }
}
