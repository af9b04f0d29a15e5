/*
 * Breaks a gramophone into pieces when the level controller marks the room destroyed. Start
 * collects every direct child with a Collider2D as a chunk and hides it. Update runs enableChunks
 * once. That shows each chunk, detaches it, and passes on the current velocity. It then
 * deactivates this object and every object in nonChunkObjects.
 */
using System.Collections.Generic;
using UnityEngine;

public class GramophoneDestroy : MonoBehaviour
{
    public List<GameObject> nonChunkObjects;

    private List<GameObject> gramophoneChunks;

    private Rigidbody2D rigid;

    private LevelDamageLimitController dmgController;

    /// <summary>
    /// roomDestroyed stays true, so this flag keeps the break to a single run.
    /// </summary>
    private bool destroyTriggered;

    // Start is called before the first frame update
    void Start()
    {
        dmgController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
        rigid = GetComponent<Rigidbody2D>();

        gramophoneChunks = new List<GameObject>();

        foreach(Transform child in transform)
        {
            if (child.GetComponent<Collider2D>() != null)
            {
                gramophoneChunks.Add(child.gameObject);
                child.gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (dmgController.roomDestroyed && !destroyTriggered)
        {
            enableChunks();
            destroyTriggered = true;
        }
    }

    private void enableChunks()
    {
        foreach(GameObject chunk in gramophoneChunks)
        {
            if (chunk == null) continue;
            
            chunk.SetActive(true);
            // Detaching must happen before this object is deactivated below; a chunk still
            // parented would go inactive with it.
            chunk.transform.SetParent(null);

            if (chunk.GetComponent<Rigidbody2D>() != null)
            {
                chunk.GetComponent<Rigidbody2D>().velocity = rigid.velocity;
            }
        }

        gameObject.SetActive(false);

        foreach(GameObject o in nonChunkObjects)
        {
            o.SetActive(false);
        }
    }
}
