/*
 * Swaps a whole furniture piece for its child chunks: the children start inactive, and
 * enableChunks strips the parent's body, collider and renderer, then activates each child at the
 * parent's last velocity.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathmachFurnitureController : MonoBehaviour {

    public PlayerColorEnum playerSide;
    public List<AudioClip> crashSounds;

    Rigidbody2D rigid;
    Vector2 velocityToCarry;

    void Awake ()
    {
        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(false);
        }
        rigid = GetComponent<Rigidbody2D>();

    }

    public void enableChunks()
    {
        // Read before the Rigidbody2D is destroyed so every chunk inherits the piece's motion.
        velocityToCarry = rigid.velocity;
        Destroy(GetComponent<Rigidbody2D>());
        Destroy(GetComponent<PolygonCollider2D>());
        Destroy(GetComponent<SpriteRenderer>());

        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(true);
            // Each child must carry its own Rigidbody2D to take the velocity.
            t.GetComponent<Rigidbody2D>().velocity = velocityToCarry;
        }
    }

    public AudioClip getRandomCrash()
    {
        return crashSounds[Random.Range(0, crashSounds.Count)];
    }



}
