/*
 * Plays its AudioSource whenever the Collider2D of any direct child touches a collider on the
 * LevelWall layer. It never restarts a clip that is already playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomSoundTrigger : MonoBehaviour {



    private List<Collider2D> colliders;

    private ContactFilter2D filter;

    private AudioSource audio;

    private Rigidbody2D roomRigid;
	// Use this for initialization
	void Start () {

        roomRigid = transform.parent.GetComponent<Rigidbody2D>();
        audio = GetComponent<AudioSource>();

        colliders = new List<Collider2D>();

        foreach(Transform trans in transform)
        {
            colliders.Add(trans.GetComponent<Collider2D>());
        }

        // Shifting 1 by the layer index builds a mask that holds only that one layer.
        filter.layerMask = 1 << LayerMask.NameToLayer("LevelWall");
        filter.useLayerMask = true;
        // Trigger colliders on that layer count as contacts as well.
        filter.useTriggers = true;

    }
	
	// Update is called once per frame
	void Update () {

        foreach(var coll in colliders)
        {
            if (coll.IsTouching(filter) && !audio.isPlaying)
                audio.Play();

        }
	}
}
