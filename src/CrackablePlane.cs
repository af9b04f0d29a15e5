/*
 * Breaks a plane apart the first time a Room-tagged object hits it. After timeUntilCracks seconds
 * it plays the cracking sound through the shared sound pool if one is set, activates the chunk
 * objects and destroys itself. The startedCracked flag lets the delay coroutine start only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Obsolete("Tato mechanika bude ze hry vymazana")]
public class CrackablePlane : MonoBehaviour {
  public float timeUntilCracks;
  public AudioClip crackingSound;
  public List<GameObject> chunks; //part of plane that will broke
  bool startedCracked;

  // Use this for initialization
  void Start () {
    startedCracked = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

  void OnCollisionEnter2D(Collision2D coll) {
    if (coll.gameObject.tag=="Room" && !startedCracked) {
        startedCracked = true;
        startDestroyingProcess();
        StartCoroutine(coroutineDestroyPlane());
    }
  }

  void startDestroyingProcess() {
  }
  IEnumerator coroutineDestroyPlane() {
    yield return new WaitForSeconds(timeUntilCracks);
    if (crackingSound!=null)
      SoundPoolController.instance.playSound(crackingSound);
    destroyPlane();
  }
  void destroyPlane() {
    foreach (GameObject obj in chunks) {
      obj.SetActive(true);
    }
    Destroy(gameObject);
  }
}
