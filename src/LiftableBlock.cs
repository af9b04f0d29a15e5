/*
 * Keeps a block from sinking below its starting height: any physics step that finds it lower moves
 * its Rigidbody2D back to the full start position.
 */
using UnityEngine;

public class LiftableBlock : MonoBehaviour {
  Rigidbody2D rigid;
  Vector3 startPos;

  // Use this for initialization
	void Start () {
    rigid = GetComponent<Rigidbody2D>();
    startPos = transform.position;
	}
  void FixedUpdate() {
    if (transform.position.y<startPos.y) {
      rigid.MovePosition(startPos);
    }
  }
}
