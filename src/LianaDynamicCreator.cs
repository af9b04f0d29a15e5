using UnityEngine;

/// <summary>
/// Hangs a chain of numberOfNodes clones below the template node (child 0) and attaches the bottom
/// piece (child 1) to the last one.
/// </summary>
public class LianaDynamicCreator : MonoBehaviour {

    public int numberOfNodes;
    public bool drawGizmos;
    public float yNodeOffset = 0.1f;
    

    private GameObject node;
    private GameObject lianaBottom;
    private Vector3 tempPos;
    private float nodeHeight;

    private Rigidbody2D tempRigid;

	// Use this for initialization
	void Start () {
        node = transform.GetChild(0).gameObject;
        lianaBottom = transform.GetChild(1).gameObject;
        nodeHeight = node.GetComponent<SpriteRenderer>().bounds.size.y;
        // The template becomes the top link, placed at this object's pivot.
        node.transform.position = tempPos = transform.position;

        tempRigid = node.GetComponent<Rigidbody2D>();

        for(int i = 0; i < numberOfNodes; i++)
        {
            createNode();
        }

        // The bottom piece is placed a full node height below, without the overlap applied to the
        // links.
        lianaBottom.transform.position = tempPos - new Vector3(0, (nodeHeight)); // last part roped to the center of gameobject
        lianaBottom. GetComponent<HingeJoint2D>().connectedBody = tempRigid;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Each clone sits nodeHeight - yNodeOffset lower. With a height of 1 and an offset of 0.1,
    /// links are 0.9 apart, so they overlap slightly.
    /// </summary>
    private void createNode()
    {
        // create new node
        GameObject n = Instantiate(node);
        // update position with x unit to down
        n.transform.position = tempPos - new Vector3(0, nodeHeight - yNodeOffset);
        tempPos = n.transform.position;
        // add parrent to self
        n.transform.parent = transform;
        //connect it to last node
        n.GetComponent<HingeJoint2D>().connectedBody = tempRigid;
        //get its rigidbody for next node
        tempRigid = n.GetComponent<Rigidbody2D>();
    }
}
