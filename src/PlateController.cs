using UnityEngine;

/// <summary>
/// Activates its scripts once, when the object named like plateBlock collides with it. The match is
/// by name, so any object with the same name also triggers it.
/// </summary>
public class PlateController : MonoBehaviour {

    public bool plateTriggered
    {
        get; private set;
    }

    public GameObject plateBlock;

    public ITriggeredBehaviour[] scriptsToActivate;

    public AudioSource triggerSound;

    private Vector3 startPos;

    // Use this for initialization
    public void Start() {
        // Overwrites any inspector assignment. Without an AudioSource this is null and Play
        // throws.
        triggerSound = GetComponent<AudioSource>();
        startPos = transform.position;
    }

    // Update is called once per frame
    public void Update() {
        clampPlatePosition();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.name == plateBlock.name)
        {
            if(!plateTriggered)
            {
                plateTriggered = true;
                triggerSound.Play();
                foreach (var s in scriptsToActivate)
                {
                    s.activate();

                }
            }
        }
    }
    // osetreni exceptionu kdyz se stane chyba a plosina se prohne kvuli fyzice, tzn.clampuj zpet na nulovou pozici
    private void clampPlatePosition()
    {
        // Only upward drift is clamped. The plate may still sink below the start height, and the z
        // coordinate is reset to 0.
        if(transform.position.y > startPos.y)
        {
            transform.position = new Vector3(transform.position.x, startPos.y);
        }
    }
}
