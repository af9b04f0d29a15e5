/*
 * Asset holding two values from 0 to 1 that ObjectsSoundTrigger reads as its collision volume
 * floor and boost.
 */
using UnityEngine;

[CreateAssetMenu(fileName="SoundSettingsSet", menuName="Settings/Sound", order = 1)]
public class SoundSettingsAsset : ScriptableObject {

	[Range(0,1)]
	public float minimumVolumeToPlay;
	[Range(0,1)]
	public float volumeAdjustPerSound;
}
