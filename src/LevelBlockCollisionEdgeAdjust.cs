using UnityEngine;

/// <summary>
/// Runs only in the editor outside play mode, resizing colliders while levels are edited.
/// </summary>
[ExecuteInEditMode]
public class LevelBlockCollisionEdgeAdjust : MonoBehaviour {
  public float radius = 0.01f; //collider corners radius
  BoxCollider2D colliderBox;
  bool componentAttached; //is BoxCollider2D attached to this object
  
  // Use this for initialization
  void Awake() {
    if (Application.isEditor&&!Application.isPlaying)  {
      if (GetComponent<BoxCollider2D>()==null)
        componentAttached = false;
      else {
        colliderBox = GetComponent<BoxCollider2D>();
        componentAttached = true;
      }
      adjustEdge();
    }
  }
  
  // Update is called once per frame
  void Update() {
    if (Application.isEditor&&!Application.isPlaying) {
        adjustEdge();
      }
  }

  void adjustEdge() {
    if (componentAttached) { //make sure collider is attached
      colliderBox.edgeRadius = radius;
      // Shrinks the base 0.4 size by the rounded edge in local units so outer bounds stay put:
      // radius 0.01 at scale 2 gives 0.4 - 0.01 = 0.39.
      colliderBox.size = new Vector2(0.4f-radius*2/Mathf.Abs(gameObject.transform.localScale.x), 
                                0.4f-radius*2/Mathf.Abs(gameObject.transform.localScale.y));
    }
  }
}
