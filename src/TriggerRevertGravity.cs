using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flips the sign of gravity scale on all tagged bodies found at Start. Activating twice restores
/// the original gravity.
/// </summary>
public class TriggerRevertGravity : ITriggeredBehaviour {

    public string[] TagsAffected = { "Room", "Furniture" };

    private List<Rigidbody2D> rigids;

    // Use this for initialization
    void Start() {
        rigids = new List<Rigidbody2D>();

        foreach (var t in TagsAffected)
        {
            foreach (var i in GameObject.FindGameObjectsWithTag(t))
            {
                rigids.Add(i.GetComponent<Rigidbody2D>());
            }

        }
        // Tagged objects without a Rigidbody2D added null entries, dropped here.
        rigids.RemoveAll(e => e == null);
    }

    // Update is called once per frame
    void Update() {

    }

    public override void activate()
    {
        foreach (var r in rigids)
        {
            r.gravityScale = -(r.gravityScale);
        }
    }
}
