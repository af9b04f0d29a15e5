/*
 * Gives a collectible a random sprite from the entry matching the current world prefix, then
 * pulses its scale forever with a DOTween punch.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CollectModeItemsHandler : MonoBehaviour {

    [System.Serializable]
    public struct WorldTex
    {
        public string worldPrefix;
        public List<Sprite> texturesToWorld;
    }

    [Header("Tweener")]
    [Range(0f,360)]
    public float punchForce = 30;
    public float tweenDuration = 2;
    public int punchVibration = 3;
    [Range(0, 1)]
    public float punchElasticity = 1;

    public List<WorldTex> worldTextures;
    private SpriteRenderer sr;

    // Use this for initialization
    public void Start () {
        string currentWorldName = MechanicsHelper.getWorldPrefix();
        sr = GetComponent<SpriteRenderer>();

        // Every matching entry is applied, so a later duplicate prefix wins; with no match the
        // sprite from the scene stays.
        foreach (WorldTex w in worldTextures)
        {
            if (w.worldPrefix == currentWorldName && (w.texturesToWorld != null))
            {
                sr.sprite = w.texturesToWorld[Random.Range(0, w.texturesToWorld.Count)];
            }
        }
        // punchForce is in hundredths of scale: the default 30 punches each axis by 0.3.
        transform.DOPunchScale(new Vector3(punchForce/100, punchForce / 100, punchForce / 100), tweenDuration, punchVibration, punchElasticity).SetLoops(-1);
    }
}
