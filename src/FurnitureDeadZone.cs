/*
 * Removes furniture that enters this trigger. It tells the room's RoomSpaceCheck to exclude
 * furniture, then after timeToKill seconds deactivates the object and zeroes its hit points
 * through FurnitureProperties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FurnitureDeadZone : MonoBehaviour
{
    private RoomSpaceCheck roomSpace;
    public float timeToKill = 2f;

    // Start is called before the first frame update
    void Start()
    {
        roomSpace = GameObject.FindGameObjectWithTag("Room").GetComponentInChildren<RoomSpaceCheck>();   
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Unity still delivers trigger messages to a disabled component, so the enabled check is
        // what stops a disabled zone from acting.
        if(coll.tag == "Furniture" && this.enabled)
        {
            roomSpace.excludeFurniture();
            StartCoroutine(waitForDisableCoroutine(coll.gameObject));
        }
    }

    private IEnumerator waitForDisableCoroutine(GameObject o)
    {
        yield return new WaitForSeconds(timeToKill);

        o.SetActive(false);
        o.GetComponent<FurnitureProperties>().killThisFurniture();
    }
}
