/*
 * At Start, moves this Rigidbody2D's center of mass to the assigned transform's local position.
 */
using UnityEngine;

public class CenterOfMassAdjuster: MonoBehaviour {

  public Transform centerOfMass;
  Rigidbody2D rigid;

  // Use this for initialization
  
	void Start () {
    rigid = GetComponent<Rigidbody2D>();
    rigid.centerOfMass = centerOfMass.localPosition;
	}

}
