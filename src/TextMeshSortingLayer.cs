using UnityEngine;

public class TextMeshSortingLayer : MonoBehaviour {

    public int TextSortingLayer;

    // Use this for initialization
    void Start ()
    {
        // The value is set as sorting order, not as a sorting layer.
        GetComponent<MeshRenderer>().sortingOrder = TextSortingLayer;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
