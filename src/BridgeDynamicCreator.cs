/*
 * Builds a hinged bridge at start by cloning the first child, the node template, rightward from
 * the left platform (second child) toward the right platform (third child). tempRigid carries the
 * previous node's Rigidbody2D forward, so each clone's HingeJoint2D links to the node before it.
 * The right platform's hinge is then connected to the final node, and lastNodeTransform moves that
 * node so the chain ends near the right platform.
 */
using UnityEngine;

public class BridgeDynamicCreator : MonoBehaviour {


    public int numberOfNodes;

    private GameObject node;
    private GameObject leftPlatform;
    private GameObject rightPlatform;

    private float nodeWidth;
    private float lPlatfromWidth;
    private float rPlatformWidth;

    private Vector3 tempPos;

    private Rigidbody2D tempRigid;
    private Transform lastNodeTransform;

    // Use this for initialization
    void Start () {
        node = transform.GetChild(0).gameObject;
        leftPlatform = transform.GetChild(1).gameObject;
        rightPlatform = transform.GetChild(2).gameObject;
        // bounds.size is the world-space extent, including scale, while the platform widths below
        // use SpriteRenderer.size, the sprite's draw size in local units.
        nodeWidth = node.GetComponent<SpriteRenderer>().bounds.size.x;


        lPlatfromWidth = leftPlatform.GetComponent<SpriteRenderer>().size.x;
        rPlatformWidth = rightPlatform.GetComponent<SpriteRenderer>().size.x;
        // The template starts at the left platform's center plus half its width, and tempPos
        // tracks the last placed node from here.
        node.transform.position = tempPos = leftPlatform.transform.position + new Vector3((lPlatfromWidth / 2), 0);

        tempRigid = node.GetComponent<Rigidbody2D>();
        lastNodeTransform = node.transform;

        
        var distanceBetwwenPlatforms = Vector3.Distance(leftPlatform.transform.position, rightPlatform.transform.position);

        // The cast truncates, so a gap of 5.7 node widths gives 5 nodes.
        int numberOfNodes = (int)(distanceBetwwenPlatforms / nodeWidth); // by melo zase byt desetinne cislo tak je to floor

        // The template already counts as one node, so only count minus one clones are made; for 5
        // nodes that is 4 clones.
        for (int i = 0; i < numberOfNodes - 1; i++)
        {
            createNode();
        }

        rightPlatform.GetComponent<HingeJoint2D>().connectedBody = tempRigid;

        // With fewer than two nodes the template is the last node.
        lastNodeTransform.position = rightPlatform.transform.position - new Vector3(rPlatformWidth - nodeWidth, 0);
    }

    private void createNode()
    {
        GameObject n = Instantiate(node);

        // Each clone sits exactly one node width to the right of the previous one.
        n.transform.position = tempPos + new Vector3(nodeWidth, 0);
        tempPos = n.transform.position;

        n.transform.parent = transform;
        n.GetComponent<HingeJoint2D>().connectedBody = tempRigid;

        tempRigid = n.GetComponent<Rigidbody2D>();
        
        lastNodeTransform = n.transform;
    }
}
