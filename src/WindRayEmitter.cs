/*
 * Each physics step casts an unlimited ray from this object along raycastDirection, which
 * WindController sets. When the first collider hit shares a tag with any affected rigidbody, that
 * rigidbody is pushed along the ray by windStrenght, even if it is not the one hit.
 */
using UnityEngine;

public class WindRayEmitter : MonoBehaviour {

  [HideInInspector]
  public Vector3 raycastDirection; 
  [HideInInspector]
  public float windStrenght;
  [HideInInspector]
  public Rigidbody2D[] rigids;
  RaycastHit2D hit;
  Rigidbody2D roomRigid;

  // Use this for initialization
  void Start(){
    roomRigid = GameObject.FindGameObjectWithTag("Room").GetComponent<Rigidbody2D>();
  }

  // Update is called once per frame
  void Update() {

  }

  void FixedUpdate() {
    hit = Physics2D.Raycast(transform.position, raycastDirection);

    if (hit.collider!=null) {
      foreach (var rigid in rigids) {
        if (hit.collider.tag == rigid.gameObject.tag) {
          rigid.AddForce(raycastDirection*windStrenght);
        }
      }
    }
  }

  void OnDrawGizmos() {
    Gizmos.DrawRay(transform.position, raycastDirection * 20);
  }

}
