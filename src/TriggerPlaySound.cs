using UnityEngine;

/// <summary>
/// Plays this object's AudioSource when activated. Throws if there is none.
/// </summary>
public class TriggerPlaySound : ITriggeredBehaviour {
    private AudioSource s;
	// Use this for initialization
	void Start () {
        s = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public override void activate()
    {
        s.Play();
    }
}
