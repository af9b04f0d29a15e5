/*
 * On Awake, swaps the SpriteRenderer's sprite for the entry whose worldPrefix equals the first two
 * characters of the active scene's name. Entries with a null sprite are skipped, and when several
 * match, the last one wins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TextureChangeByWorld : MonoBehaviour {

  public List<WorldTex> worldTextures;

  [System.Serializable]
  public struct WorldTex {
    public string worldPrefix;
    public Sprite textureToWorld;
  }

  public void Awake() {
    foreach (WorldTex wt in worldTextures) {
      if (wt.worldPrefix==getWorldPrefix() && wt.textureToWorld != null )
        GetComponent<SpriteRenderer>().sprite = wt.textureToWorld;
    }
  }

  string getWorldPrefix() {
    return SceneManager.GetActiveScene().name.Substring(0,2);
  }
	
}
