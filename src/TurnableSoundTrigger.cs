/*
 * Plays one sound the first time the wrapped local z rotation exceeds rotationToTrigger in
 * absolute value, and another on the first collision with an object on the named layer. The flags
 * are never reset, so each sound plays at most once per component.
 */
using UnityEngine;
using DG.Tweening;

public class TurnableSoundTrigger : MonoBehaviour {

	[Header("Sound on turn")]
	[Range(0,360)]
	public float rotationToTrigger;
	public AudioClip soundOnTurn;

	[Header("Sound on impact")]
	public string impactLayerName;
	public AudioClip impactSound;

	private bool turnTriggered;
	private bool collisionTriggered;

	// Use this for initialization
	void Start () {
		turnTriggered = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Mathf.Abs(GameObjectHelper.WrapAngle(transform.localEulerAngles.z)) > Mathf.Abs(rotationToTrigger) && !turnTriggered) {
			turnTriggered = true;
			SoundPoolController.instance.playSound(soundOnTurn, false);
		}
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.layer == LayerMask.NameToLayer(impactLayerName) && !collisionTriggered) {
			collisionTriggered = true;
			SoundPoolController.instance.playSound(impactSound, false);
		}
	}
}
