/*
 * Starts this object's AudioSource while the main camera is within the source's maxDistance,
 * measured in the XY plane only, and stops it once the camera moves farther away.
 */
using UnityEngine;
using DG.Tweening;

public class AmbientSoundHandler : MonoBehaviour {

	private AudioSource audioS;
	private Transform player;
	private Transform camT;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		camT = Camera.main.transform;
		audioS = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		float distance = Vector2.Distance(transform.position, camT.position);

		if(distance > audioS.maxDistance) {
			audioS.Stop();
		}
		else {
			if(!audioS.isPlaying) {
				audioS.Play();
			}
		}
	}
}
