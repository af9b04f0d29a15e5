/*
 * Goal trigger. When the puck enters this gate, the opposite side scores and the puck's collider
 * is disabled so the goal counts once. When an object with garbageTag enters, its collider is
 * disabled and the puck shrinks by shrinkAmount of its current width.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class HockeyGateController : MonoBehaviour {
    public PlayerColorEnum side;
    public string puckTag = "Puck";
    public string garbageTag = "FreeTag";
    [Range(0, 0.9f)]
    public float shrinkAmount = 0.15f;
    public float shrinkSpeed = 0.1f;
    HockeyController controller;
    BoxCollider2D coll;
    Transform puck;
    // Use this for initialization
    void Start() {
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<HockeyController>();
        coll = GetComponent<BoxCollider2D>();
        puck = GameObject.FindGameObjectWithTag(puckTag).transform;
    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag == puckTag) {
            if (side == PlayerColorEnum.JOE) {
                controller.playerScored(PlayerColorEnum.JIM);
            } else {
                controller.playerScored(PlayerColorEnum.JOE);
            }
            coll.enabled = false;
        }

        if(coll.tag == garbageTag) {
            // Example: a scale of 1 with shrinkAmount 0.15 gives a target of 0.85. With
            // shrinkSpeed 0.1 per frame the scale goes 1, 0.9, 0.8 and stops past the target. The
            // target comes from the current scale, so repeated hits compound.
            StartCoroutine(shrinkCoroutine(puck, puck.localScale.x - (puck.localScale.x * shrinkAmount)));
            coll.enabled = false;
        }
    }

    IEnumerator shrinkCoroutine(Transform t, float targetSize) {
        while (t.localScale.x > targetSize) {
            t.localScale -= new Vector3(shrinkSpeed, shrinkSpeed);
            yield return null;
        }
    }
}
