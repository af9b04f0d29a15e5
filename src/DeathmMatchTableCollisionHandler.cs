/*
 * Reports contacts with anything not tagged Player or Furniture through two assignable callbacks,
 * one on enter and one on exit. In test mode it also watches objects that share the TV's tag. When
 * such an object leaves, it waits 0.8 seconds and then cameraOffTvRemoveTime before removing the
 * TV from the ProCamera2D targets. Touching again before then cancels the wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;

public class DeathmMatchTableCollisionHandler : MonoBehaviour {

    public System.Action OnCollisionAction;
    public System.Action OnCollisionExitAction;

    public Transform tvTransform;
    public float cameraOffTvRemoveTime;

    [Tooltip("ODSTRANIT PO OTESTOVANI FUNKCNOSTI!!")]
    public bool dynamicCameraTestMode = false;

    bool tvRemovedFromCamera = false;

    void OnCollisionEnter2D(Collision2D collision) {
        // Both the enter and exit handlers return early while no enter callback is assigned.
        if (OnCollisionAction == null)
            return;

        if (collision.gameObject.tag != "Player" && collision.gameObject.tag != "Furniture") {
            OnCollisionAction();
        }

        if (dynamicCameraTestMode) {
            if (collision.gameObject.tag == tvTransform.tag) {
                // Stops the pending removal, both its wait and the removal it chains to.
                StopAllCoroutines();
            }
        }

    }

    void OnCollisionExit2D(Collision2D collision) {
        if (OnCollisionAction == null)
            return;

        if (collision.gameObject.tag != "Player" && collision.gameObject.tag != "Furniture") {
            OnCollisionExitAction();
        }

        if (dynamicCameraTestMode) {

            // Once the TV has been removed from the camera, the flag stops any new removal from
            // being scheduled.
            if (collision.gameObject.tag == tvTransform.tag && !tvRemovedFromCamera) {
                StartCoroutine(offTableWaitCoroutine());
            }
        }
    }

    IEnumerator offTableWaitCoroutine() {
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(removeTvFromCameraCoroutine());
    }

    IEnumerator removeTvFromCameraCoroutine() {
        yield return new WaitForSeconds(cameraOffTvRemoveTime);
        ProCamera2D.Instance.RemoveCameraTarget(tvTransform, 1);
        tvRemovedFromCamera = true;
    }
}
