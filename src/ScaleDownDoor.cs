/*
 * After activate, shrinks the local scale along resizeAxis by resizeSpeed per second until either
 * axis reaches zero, then sets the scale to zero and stops; a speed of 2 from scale 1 takes half a
 * second.
 */
using UnityEngine;

public class ScaleDownDoor : ITriggeredBehaviour
{

    public float resizeSpeed = 0;
    [Tooltip("X nebo Y")]
    public string resizeAxis;
    private bool resizing;

    public void Awake()
    {
    }
    // Use this for initialization
    public void Start ()
    {
        resizing = false;
    }

    // Update is called once per frame
    public void Update () {
        if (resizing)
        {
            // Any other axis string logs a warning every frame while resizing.
            if(resizeAxis == "X" || resizeAxis == "x")
            {
                transform.localScale -= new Vector3(resizeSpeed, 0) * Time.deltaTime;
            } else if (resizeAxis == "Y" || resizeAxis == "y")
            {
                transform.localScale -= new Vector3(0, resizeSpeed) * Time.deltaTime;
            } else
            {
                Debug.LogWarning(gameObject.name + "resizeAxis only x/X or y/Y");
            }
        }
        // Checked every frame even before activation, so a door with zero or negative scale on
        // either axis collapses to zero at once.
        if(transform.localScale.x <= 0 || transform.localScale.y <= 0)
        {
            transform.localScale = Vector3.zero;
            resizing = false;
        }
	}

    // activated from ITrigggeredBehaviour interface
    public override void activate()
    {
        resizing = true;
    }
}
