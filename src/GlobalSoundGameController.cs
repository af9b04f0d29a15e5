/*
 * Sets up audio for a scene. In Awake it can create a shared sound pool object holding a set
 * number of AudioSources that do not play on awake, all routed to one mixer group. In Start it
 * pushes the master, in-game and music slider values from PlayerPrefs into that group's mixer,
 * storing the inspector defaults when a key is missing. Each frame it also forces the listener
 * volume to GlobalGameSoundLevel.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class GlobalSoundGameController : MonoBehaviour {

    [Range(0.0f, 1.0f)]
    public float GlobalGameSoundLevel = 0.5f;

    public bool createSoundPoolObject;
    public int startAmountOfAudioSources;
    [Range(0.0f, 1.0f)]
    public float startAudiosourceVolume = 0.5f;

    public AudioMixerGroup soundGroup;

    [Range(0.0f, 1.0f)]
    public float initialMasterSoundVolume = 1.0f;

    [Range(0.0f, 1.0f)]
    public float initialIngameSoundVolume = 1.0f;

    [Range(0.0f, 1.0f)]
    public float initialMusicSoundVolume = 1.0f;

    private void Awake(){

        if (!createSoundPoolObject)
        {
            return;
        }

        // When SoundPoolController.instance is already set, no second pool object is created.
        if (SoundPoolController.instance != null)
        {
            return;
        }

        GameObject soundPool = new GameObject();
        soundPool.name = "SoundPool";
        soundPool.tag = "SoundPoolManager";

        soundPool.AddComponent<SoundPoolController>();

        for (int i = 0; i < startAmountOfAudioSources; i++)
        {
            AudioSource sc = soundPool.AddComponent<AudioSource>();
            sc.playOnAwake = false;
            sc.volume = startAudiosourceVolume;
            sc.outputAudioMixerGroup = soundGroup;
        }
    }

    private void Start(){

        if (PlayerPrefs.HasKey(masterMixerTag))
        {
            // PlayerPrefs holds the slider value, and getVolumeFromSlider converts it before it is
            // written to the mixer parameter of the same name; the two blocks below follow the
            // same pattern.
            soundGroup.audioMixer.SetFloat(masterMixerTag, MechanicsHelper.getVolumeFromSlider(PlayerPrefs.GetFloat(masterMixerTag)));
        }else
        {
            PlayerPrefs.SetFloat(masterMixerTag, initialMasterSoundVolume);
            soundGroup.audioMixer.SetFloat(masterMixerTag, MechanicsHelper.getVolumeFromSlider(initialMasterSoundVolume));
        }

        if (PlayerPrefs.HasKey(ingameMixerTag))
        {     
            soundGroup.audioMixer.SetFloat(ingameMixerTag, MechanicsHelper.getVolumeFromSlider(PlayerPrefs.GetFloat(ingameMixerTag)));
        }
        else
        {
            PlayerPrefs.SetFloat(ingameMixerTag, initialIngameSoundVolume);
            soundGroup.audioMixer.SetFloat(ingameMixerTag, MechanicsHelper.getVolumeFromSlider(initialIngameSoundVolume));
        }

        if (PlayerPrefs.HasKey(musicMixerTag))
        {
            soundGroup.audioMixer.SetFloat(musicMixerTag, MechanicsHelper.getVolumeFromSlider(PlayerPrefs.GetFloat(musicMixerTag)));
        }
        else
        {
            PlayerPrefs.SetFloat(musicMixerTag, initialMusicSoundVolume);
            soundGroup.audioMixer.SetFloat(musicMixerTag, MechanicsHelper.getVolumeFromSlider(initialMusicSoundVolume));
        }
    }

    private void Update(){
        // Set every frame, so runtime changes to the field take effect at once and any other write
        // to AudioListener.volume is overwritten.
        AudioListener.volume = GlobalGameSoundLevel;
    }

    /// <summary>
    /// Each name serves both as a PlayerPrefs key and as the exposed mixer parameter it drives;
    /// CollectObjectsObjectiveController also reads the in-game key.
    /// </summary>
    public static string musicMixerTag = "MusicVol";
    public static string ingameMixerTag = "IngameVol";
    public static string masterMixerTag = "MasterVol";

}
