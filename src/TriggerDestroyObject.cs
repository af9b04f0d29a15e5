using UnityEngine;

/// <summary>
/// Removes this object when activated.
/// </summary>
public class TriggerDestroyObject : ITriggeredBehaviour {

    // Use this for initialization

    public override void activate()
    {
        Destroy(gameObject);
    }

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
