using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * Consider that 1 meter is 1 unit in world-space, hope you apply the same logic when you imput the number of:
 *      - train speed
 * */
public class TrainSystemController : MonoBehaviour {

	//STRUCTURE ----------------------------------------------------------
	public Transform arrivalPoint;																// Outside the 1st set of chairs
	/// <summary>
	/// The train always travels from arrivalPoint to departurePoint, then is teleported back after
	/// nextTrainDelay seconds.
	/// </summary>
	public Transform departurePoint;															// Ouside the 2rd set og chairs
	public Transform trainObject;
	//SPEED --------------------------------------------------------------
	public float trainSpeed;
	public float nextTrainDelay;																// Delay					
	//SOUND --------------------------------------------------------------
	public AudioSource trainAudio;
	public float trainAudioFadeSpeed;
	
	private bool inMotion;
	private float defaultAudioVolume;
	//=============================================================================
	void Start () {
		trainObject.position = arrivalPoint.position;
		inMotion = true;
		defaultAudioVolume = trainAudio.volume;
	}
	//=============================================================================
	void Update () {
		if (inMotion) {
			trainObject.position = Vector3.MoveTowards (trainObject.transform.position, departurePoint.position, trainSpeed * Time.deltaTime); 
		} 
		// Exact equality is reliable here because MoveTowards lands exactly on the target once the
		// remaining distance is within one step; inMotion keeps the coroutines from starting again
		// on later frames.
		if(trainObject.transform.position == departurePoint.position && inMotion){
			inMotion = false;
			StartCoroutine(relaunchTrain());
			StartCoroutine (fadeTrainSound ());
		}
	}

	/// <summary>
	/// Stop the audio clip if this script is disabled
	/// </summary>
	void OnDisable(){
		trainAudio.Stop ();
	}
		
	private IEnumerator relaunchTrain(){
		yield return new WaitForSeconds (nextTrainDelay);
		trainObject.position = arrivalPoint.position;
		inMotion = true;
		// The fade coroutine may have lowered the volume, so the volume saved in Start is restored
		// before playing again.
		trainAudio.volume = defaultAudioVolume;
		trainAudio.Play ();
	}

	private IEnumerator fadeTrainSound(){
		yield return new WaitForAudioFadeOut (trainAudio, trainAudioFadeSpeed);
	}
}
