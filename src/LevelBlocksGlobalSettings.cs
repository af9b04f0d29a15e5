/*
 * At Start, gives every direct child that has a Collider2D the shared physics material; if
 * overrideMaterial is off, nothing changes.
 */
using UnityEngine;

public class LevelBlocksGlobalSettings : MonoBehaviour {

  public PhysicsMaterial2D material;
  [Tooltip("prepsani prideleneho materialu (jestli ho level block ma prideleny)")]
  public bool overrideMaterial = true;

	void Start () {
    foreach (Transform levelBlock in transform) {
      if (levelBlock.GetComponent<Collider2D>()!=null && overrideMaterial)
        levelBlock.GetComponent<Collider2D>().sharedMaterial = material;
		  
	  }
    
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
