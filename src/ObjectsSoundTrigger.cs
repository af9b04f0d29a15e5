/*
 * Plays a collision sound from SoundPoolController's bank, chosen by the sound types of both
 * objects, when both carry this component. Volume is the vertical impact speed divided by
 * gravity's magnitude (times gravityScale for non-player bodies). It drops to zero below the
 * asset's minimum; otherwise a fixed boost is added and the result is capped at 1. Start delays,
 * the exit, a destroyed room (when configured) and cooldowns after each sound all silence it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectsSoundTrigger : MonoBehaviour {

	public bool muteOnStart = true;
	public bool playAfterRoomDestroy = true;

	public SoundType soundType;
	public SoundSettingsAsset soundAsset;

	private bool triggerEnabled;
	private PlayerMovement playerMovement;
	/// <summary>
	/// How long both objects stay silent after a sound, and the start delay when muteOnStart is
	/// set.
	/// </summary>
	private float soundTriggerSilenceTime = 0.5f;

	private ExitTriggerDetector exit;

	private LevelDamageLimitController dmgController;

	/// <summary>
	/// Reference speed that maps to full volume before the adjustment is added.
	/// </summary>
	private float maximumMagnitude;

	private float minVol;
	private float volAdjust;

	/// <summary>
	/// False until 0.5 s after Start, and for 0.85 s after this object starts a sound.
	/// </summary>
	private bool allowed;

	// Use this for initialization
	void Start () {
		if(GameObject.FindGameObjectWithTag("Exit")) {
			exit = GameObject.FindGameObjectWithTag("Exit").GetComponent<ExitTriggerDetector>();
		}
		
		dmgController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
		playerMovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
		if(muteOnStart) {
			triggerEnabled = false;
			StartCoroutine(enableSoundOnStart());
		}

		if(GetComponent<Rigidbody2D>() != null) {
			if(gameObject.tag == "Player") {
				maximumMagnitude = Mathf.Abs(Physics2D.gravity.y);
			}
			else {
				// Objects that fall faster under a larger gravityScale need a harder hit for the
				// same volume.
				maximumMagnitude = Mathf.Abs(Physics2D.gravity.y) * GetComponent<Rigidbody2D>().gravityScale;
			}
		}
		else {
			maximumMagnitude = Mathf.Abs(Physics2D.gravity.y);
		}

		if(soundAsset != null) {
			minVol = soundAsset.minimumVolumeToPlay;
			volAdjust = soundAsset.volumeAdjustPerSound;
		}
		Invoke("allowToPlay", 0.5f);
	}

	///Call sound management control when 2 objects collide, run through once, on first object and then on other
	private void OnCollisionEnter2D(Collision2D collision) {
		if(!playAfterRoomDestroy && dmgController.roomDestroyed) {
			return;
		}

		if(exit != null && exit.ReachedExit) {
			return;
		}

		if(!triggerEnabled) {
			return;
		}

		if(!allowed) {
			return;
		}

		// Only the vertical part of the relative velocity counts, so purely sideways hits give
		// zero volume.
		triggerSound(collision.gameObject, Mathf.Abs(collision.relativeVelocity.y));
	}

	private void triggerSound(GameObject otherObject, float relativeVelocity) {
		// Both objects need this component, because the clip is chosen from the pair of sound
		// types.
		if(otherObject.GetComponent<ObjectsSoundTrigger>() == null) {
			return;
		}

		ObjectsSoundTrigger otherObjectType = otherObject.GetComponent<ObjectsSoundTrigger>();

		// Silences the other object before its own OnCollisionEnter2D for the same contact, so one
		// contact plays one sound.
		StartCoroutine(disableTrigger(otherObjectType));
		SoundPoolController.instance.playSoundFromBank(soundType, otherObjectType.soundType, calculateSoundVolume(relativeVelocity));
		StartCoroutine(disableTrigger(this));

		allowed = false;
		StartCoroutine(allowSound());
	}

	/// <summary>
	/// Example with gravity 9.81, minVol 0.2 and volAdjust 0.1: an impact of 4.905 gives 0.5, which
	/// returns 0.6; an impact of 1.0 gives about 0.1, below 0.2, so it returns 0.
	/// </summary>
	private float calculateSoundVolume(float impactMagnitude) {
		float returnValue = 100 * (impactMagnitude / maximumMagnitude) / 100;
		if(returnValue < minVol) {
			return 0;
		}
		returnValue += volAdjust;
		if(returnValue > 1f) {
			returnValue = 1f;
		}
		return returnValue;
	}

	private IEnumerator disableTrigger(ObjectsSoundTrigger trigger) {
		trigger.triggerEnabled = false;
		yield return new WaitForSeconds(soundTriggerSilenceTime);

		// Only objects with a Rigidbody2D are re-enabled. Static colliders then never start a
		// sound from their own callback, but a moving partner still can.
		if(trigger.gameObject.GetComponent<Rigidbody2D>() != null) {
			trigger.triggerEnabled = true;
		}
	}

	private IEnumerator enableSoundOnStart() {
		yield return new WaitForSeconds(soundTriggerSilenceTime);
		triggerEnabled = true;
		yield break;
	}

	private IEnumerator allowSound() {
		yield return new WaitForSeconds(0.85f);
		allowed = true;
	}

	private void allowToPlay() {
		allowed = true;
	}
}
