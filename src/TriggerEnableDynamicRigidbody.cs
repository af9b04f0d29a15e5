using UnityEngine;
using UnityEngine.Events;

public class TriggerEnableDynamicRigidbody : ITriggeredBehaviour
{

    Rigidbody2D rigid;
    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void activate()
    {
        // Needs a Rigidbody2D on this object. Dynamic lets gravity and forces move it.
        rigid.bodyType = RigidbodyType2D.Dynamic;
    }
}
