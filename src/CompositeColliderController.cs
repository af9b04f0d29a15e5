using UnityEngine;

public class CompositeColliderController : MonoBehaviour {
  public PhysicsMaterial2D materialToChange; //material for change on runtime
  CompositeCollider2D coll;
  
 // Use this for initialization
 void Start() {
   coll = GetComponent<CompositeCollider2D>();
 }
 
 /// <summary>
 /// Reapplies the material each physics step whenever something else swaps it.
 /// </summary>
 void FixedUpdate() {
   if (materialToChange != null&&materialToChange!=coll.sharedMaterial)
     coll.sharedMaterial = materialToChange;
 }
}
