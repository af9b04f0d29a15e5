/*
 * When a collider tagged "Room" enters the trigger, each listed object waits, shakes, then gets a
 * new Rigidbody2D so physics drops it. The shake coroutine finishes before the body is added, and
 * any DestroyAfterDrop on the object is flagged 0.1 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectDrop : MonoBehaviour
{
    public float dropTimer;
    public List<GameObject> objectsToDrop;
    public float dropObjectLinearDrag;
    private Collider2D enterCollider;
    public float shakeIntensity = 0.05f;

    public float startShakingbeforeFall = 0.5f;
    public bool dropped { get; private set; }
    // Start is called before the first frame update
    void Start()
    {
        enterCollider = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Room")
        {
            foreach (GameObject objectToDrop in objectsToDrop)
            {
                StartCoroutine(dropwithDelay(objectToDrop));
                // Disabling the trigger stops later entries from starting more drops; with an
                // empty list this line never runs.
                enterCollider.enabled = false;

            }
        }
    }

    private IEnumerator dropwithDelay(GameObject o)
    {
        yield return StartCoroutine(shake(o.transform));
        Rigidbody2D r = o.AddComponent<Rigidbody2D>();
        r.drag = dropObjectLinearDrag;
        if (o.GetComponent<DestroyAfterDrop>() != null)
        {
            StartCoroutine(delayDestroying(o.GetComponent<DestroyAfterDrop>()));
        }

        
    }

    private IEnumerator shake(Transform tr)
    {
        // Shaking takes the last part of dropTimer: dropTimer 2 and startShakingbeforeFall 0.5
        // give 1.5 s still, then 0.5 s of jitter.
        float t = dropTimer - startShakingbeforeFall;
        float shakeT = startShakingbeforeFall;
        Vector3 originalPos = tr.localPosition;
        yield return new WaitForSeconds(t);
        while (shakeT > 0)
        {
            // Each offset is taken from the saved start position, so the jitter doesn't drift.
            tr.localPosition = originalPos + Random.insideUnitSphere * shakeIntensity;
            shakeT -= Time.deltaTime;
            yield return null;
        }

    }


    private IEnumerator delayDestroying(DestroyAfterDrop d)
    {

        yield return new WaitForSeconds(0.1f);
        d.dropped = true;
    }
}
