/*
 * Binds a volume slider to one exposed AudioMixer parameter. Start restores the slider from
 * PlayerPrefs under the parameter's name. changeMusicVolume saves the raw slider value, converts
 * it with MechanicsHelper.getVolumeFromSlider, applies it to the mixer and plays a click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;


public class IngameMenuSoundController : MonoBehaviour {
	public AudioMixer mixer;
	public string mixerParamName;

	private Slider slider;

	private UISoundsContainer soundContainer;
	private AudioClip selectSound;

	// Use this for initialization
	void Start () {
		slider = GetComponent<Slider>();
		if(PlayerPrefs.HasKey(mixerParamName)) {
			slider.value = PlayerPrefs.GetFloat(mixerParamName);
		}

		soundContainer = transform.root.GetComponent<UISoundsContainer>();
		selectSound = soundContainer.clickButtonSound;
	}

	public void changeMusicVolume(float val) {
		// The raw value is saved before conversion, so Start can put it straight back on the
		// slider.
		PlayerPrefs.SetFloat(mixerParamName,val);
		val = MechanicsHelper.getVolumeFromSlider(val);
        mixer.SetFloat(mixerParamName, val);
        if(selectSound != null && SoundPoolController.instance != null) {
			SoundPoolController.instance.playSound(selectSound);
		}
    }


}
