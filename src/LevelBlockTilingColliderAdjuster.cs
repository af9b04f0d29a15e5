/*
 * Editor-only tool that keeps a block's box collider matched to its sprite size outside play mode;
 * it runs on Awake and on every editor Update.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class LevelBlockTilingColliderAdjuster: MonoBehaviour {

  public float radius=0.01f;
  BoxCollider2D colliderBox;
  SpriteRenderer spriteRenderer;
  bool componentAttached;
  // Use this for initialization

  void Awake() {
    if (Application.isEditor&&!Application.isPlaying) {
      if (GetComponent<BoxCollider2D>()==null||GetComponent<SpriteRenderer>()==null )
        componentAttached = false;
      else {
        colliderBox = GetComponent<BoxCollider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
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
    if (componentAttached) {
      colliderBox.edgeRadius = radius;
      colliderBox.autoTiling = false;
      // The edge radius extends the box outward, so shrinking it by 2×radius keeps the outer edge
      // on the sprite: a sprite of (1, 0.4) with radius 0.01 gives a size of (0.98, 0.38).
      colliderBox.size = spriteRenderer.size - new Vector2(2 * radius, 2 * radius);
      }
  }
}
