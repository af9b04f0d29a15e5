/*
 * Breaks a furniture piece into its chunk children once its display value reaches zero. Start
 * sorts direct children into those tagged FurnitureChunk and all others. Update checks every
 * frame. On zero, it hands the body's velocity to each chunk and activates it, then hides the
 * other children and the sprite. Finally it makes the body kinematic, turns off its collider and
 * disables itself, so the break runs once.
 */
using System.Collections.Generic;
using UnityEngine;

public class FurnitureDestroyableHandler : MonoBehaviour
{
    private FurnitureProperties furnitureHealth;
    private LevelDamageLimitController dmgController;
    private List<GameObject> furnitureChunks;
    private List<GameObject> nonChunksChilds;
    private SpriteRenderer sr;
    private Rigidbody2D rb;
    private Collider2D pc;

    void Start()
    {
        furnitureHealth = GetComponent<FurnitureProperties>();
        dmgController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();

        furnitureChunks = new List<GameObject>();
        nonChunksChilds = new List<GameObject>();

        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        pc = GetComponent<Collider2D>();

        foreach(Transform child in transform)
        {
            if (child.gameObject.tag != "FurnitureChunk")
            {
                nonChunksChilds.Add(child.gameObject);
                continue;
            }
            furnitureChunks.Add(child.gameObject);
        }
    }

    void Update()
    {
        if (getActualdmgForDisplay() <= 0f)
        {
            //destroy
            foreach(GameObject chunk in furnitureChunks)
            {
                if (chunk == null) continue;

                chunk.GetComponent<Rigidbody2D>().velocity = rb.velocity;
                chunk.SetActive(true);
            }

            foreach (GameObject o in nonChunksChilds)
            {
                if (o == null) continue;

                o.SetActive(false);
            }

            sr.enabled = false;

            rb.bodyType = RigidbodyType2D.Kinematic;
            pc.enabled = false;
            this.enabled = false;
        }
    }

    private float getActualdmgForDisplay()
    {
        // Scales the piece's integrity percentage by the level's overall percentage; e.g.
        // integrity 50 and overall 80 give 50 * 0.8 = 40. Either factor at zero gives zero and
        // triggers the break.
        return furnitureHealth.GetActualFurnitureIntegrity() * (dmgController.getOverallPercentageDamage() / 100f);
    }
}
