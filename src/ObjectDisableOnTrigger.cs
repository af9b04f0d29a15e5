/*
 * When a collider tagged Room or Player enters this trigger, or leaves it if activateOnTriggerExit
 * is set, deactivates objectToDisable and activates objectToEnable.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class ObjectDisableOnTrigger : MonoBehaviour {

    public GameObject objectToDisable;

    public GameObject objectToEnable;

    public bool activateOnTriggerExit;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (activateOnTriggerExit)
            return;

        if (collision.tag == "Room" || collision.tag == "Player")
        {
            dealWithObjects();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!activateOnTriggerExit)
            return;

        if (collision.tag == "Room" || collision.tag == "Player")
        {
           dealWithObjects();
        }
    }

    void dealWithObjects()
    {
        // Each call has its own try, so an exception on the first one, such as from an unassigned
        // field, does not stop the second.
        try
        {
            objectToDisable.SetActive(false);
        }
        catch { }
        try
        {
            objectToEnable.SetActive(true);
        }
        catch { }
    }
}
