/*
 * Slides the object back and forth along one direction, reversing every timeToSwap seconds; the
 * first reversal comes after only half that time, which keeps the swing centred on the start
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSwitchMovement : MonoBehaviour
{
    public Vector3 movementDirection;
    public float movementSpeed;
    public float timeToSwap;

    private float t;

    private bool firstRun = true;

    // Start is called before the first frame update
    private void Start()
    {
        // Normalizing makes movementSpeed the actual distance moved per second.
        movementDirection = Vector3.Normalize(movementDirection);
        t = timeToSwap / 2f;
        StartCoroutine(waitForSwap());
    }

    // Update is called once per frame
    private void Update()
    {
        transform.position += movementDirection * Time.deltaTime * movementSpeed;
    }

    private IEnumerator waitForSwap()
    {
        yield return new WaitForSeconds(t);

        if (firstRun)
        {
            t = timeToSwap;
            firstRun = false;
        }

        movementDirection *= -1f;
        // Each wait starts the next one, so reversals repeat for as long as the object runs.
        StartCoroutine(waitForSwap());
    }
}
