/*
 * Holds the audio clips used for UI button and screen-change sounds.
 */
using UnityEngine;

public class UISoundsContainer : MonoBehaviour
{
	public AudioClip clickButtonSound;
	public AudioClip selectButtonSound;
	public AudioClip backSound;
	public AudioClip nextScreenSound;
	public AudioClip prevScreenSound;
}
