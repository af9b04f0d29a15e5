/*
 * Plays the AudioSource while horizontal speed is above volumeVelocityTreshold, and stops it once
 * speed has stayed below for delayTime of physics time. The source is disabled for the first half
 * second, so movement then starts no sound.
 */
using UnityEngine;

public class ObjectPlaySoundOnMovement : MonoBehaviour {

	public float volumeVelocityTreshold;
	public float delayTime = 0.1f;

	private Rigidbody2D rigid;
	private AudioSource audioS;

	private bool soundPlaying = false;
	private float t;
	// Use this for initialization
	void Start () {
		rigid = GetComponent<Rigidbody2D>();
		audioS = GetComponent<AudioSource>();
		audioS.enabled = false;
		t = delayTime;
		Invoke("startAudio",0.5f);
	}
	
	
	void FixedUpdate () {

		float xAbsVel = Mathf.Abs(rigid.velocity.x);

		if(xAbsVel > volumeVelocityTreshold && !soundPlaying) {
			soundPlaying = true;
			t = delayTime;
			if(audioS.enabled) {
				audioS.Play();
			}
		}
		else if(xAbsVel < volumeVelocityTreshold) {
			// Countdown example: delayTime 0.1 with fixedDeltaTime 0.02 takes roughly six slow
			// steps before t falls below zero. A speed exactly at the threshold neither starts nor
			// counts down.
			t -= Time.fixedDeltaTime;
		}

		if(t < 0) {
			soundPlaying = false;
			audioS.Stop();
		}
		
	}

	private void startAudio() {
		audioS.enabled = true;
	}

}
