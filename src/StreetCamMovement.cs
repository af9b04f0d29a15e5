/*
 * In MirrorChange mode, every mirrorTimer seconds the sprite is flipped horizontally and its z
 * rotation is negated, so a camera tilted at 30 degrees swings to -30; the coroutine restarts
 * itself each cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StreetCamMovement : MonoBehaviour {

  public enum Mode {MirrorChange, RadiusPatrol} ;
  public Mode mode;
  public float mirrorTimer;
  SpriteRenderer sr;

  // Use this for initialization
  void Start(){
    sr = GetComponent<SpriteRenderer>();
    if (mode == Mode.MirrorChange)
      StartCoroutine(changeMirror());
  }
  
  // Update is called once per frame
  void Update() {

  }
  IEnumerator changeMirror(){
    yield return new WaitForSeconds(mirrorTimer);
    sr.flipX = !sr.flipX;
    transform.eulerAngles = new Vector3(0,0,-transform.eulerAngles.z);
    StartCoroutine(changeMirror());
  }
}
