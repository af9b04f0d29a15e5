/*
 * Rocks the object about the z axis, or around customRotate's position when that is set, by
 * flipping the sign of rotationSpeed on a timer. The first flip comes after half of
 * oneSideDuration, so the swing is centred on the start angle. Each later flip comes a full
 * oneSideDuration later. Example: speed 2 and duration 2 turn 2 degrees one way, then swing
 * between +2 and -2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

///<summary>
/// Class for leaning the Object back and forth continously
/// </summary>
public class ObjectLeaningContinously : MonoBehaviour {


    public Transform customRotate;

    public float rotationSpeed = 2;

    public float oneSideDuration = 2;


    void Start()
    {
        StartCoroutine(firstTimeChangeRotation());
    }

    void FixedUpdate()
    {
        if (customRotate != null)
        {
            transform.RotateAround(customRotate.transform.position,
                new Vector3(0, 0, 1),
                rotationSpeed * Time.deltaTime);

        }
        else
        {
            transform.Rotate(0f, 0f, rotationSpeed * Time.deltaTime);

        }
    }


    IEnumerator firstTimeChangeRotation()
    {
        yield return new WaitForSeconds(oneSideDuration / 2f);

        // Negating the field changes the speed used by every later FixedUpdate.
        rotationSpeed = -rotationSpeed;

        StartCoroutine(waitForChangeRotation());
    }

    IEnumerator waitForChangeRotation()
    {
        yield return new WaitForSeconds(oneSideDuration);

        rotationSpeed = -rotationSpeed;

        // Each wait starts the next one, forming a chain that keeps going while the object is
        // active.
        StartCoroutine(waitForChangeRotation());
    }
}
