/*
 * Once LevelDamageLimitController reports roomDestroyed, every hinge joint on this object's direct
 * children gets jointBreakForce as its break force, so the bridge can snap apart under load.
 */
using System.Collections.Generic;
using UnityEngine;

public class BridgeRoomOnKillHandler : MonoBehaviour {


    public int jointBreakForce;

    private List<HingeJoint2D> joints;

    private LevelDamageLimitController roomDamage;

    // Use this for initialization
    void Start () {

        // Without the controller the component disables itself, so Update never reads a null
        // roomDamage.
        if(GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>() == null)
        {
            enabled = false;
        } else
        {
            roomDamage = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
        }
        joints = new List<HingeJoint2D>();
        foreach(Transform node in transform)
        {
            joints.Add(node.GetComponent<HingeJoint2D>());
        }
    }
	
	// Update is called once per frame
	void Update () {

	    if(roomDamage.roomDestroyed)
        {
            foreach(var j in joints)
            {
                // Entries are null for children without a HingeJoint2D or for joints that have
                // since been destroyed.
                if(j != null)
                {
                    j.breakForce = jointBreakForce;
                }
            }
        }
	}
}
