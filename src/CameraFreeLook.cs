/*
 * Debug-only free camera. In a debug build, the enable key switches the game for good into a mode
 * where the Horizontal and Vertical axes move the main camera directly. Start caches the
 * ProCamera2D targets, the main camera transform, and the movement and clamp components of every
 * Player-tagged object. dealWithCamera then uses those caches to detach ProCamera2D from its
 * targets and turn off player control, so nothing overrides the manual position. Pressing the key
 * again only logs a warning, and no path turns the mode back off.
 */
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class CameraFreeLook : MonoBehaviour
{
    //free camera for debugging
    public float freeCamMovementSpeed;
    public KeyCode freeCamEnableKey = KeyCode.C;
    /// <summary>
    /// Set once and never cleared, so the mode lasts until the game restarts.
    /// </summary>
    private bool freecamEnabled = false;

    List<PlayerMovement> playerMovements;
    List<GameObjectCameraClamp> playerClamp;
    List<CameraTarget> camTargets;
    Transform cameraTransform;

    private void Start()
    {
        playerMovements = new List<PlayerMovement>();
        playerClamp = new List<GameObjectCameraClamp>();
        camTargets = ProCamera2D.Instance.CameraTargets;
        cameraTransform = Camera.main.transform;
        // Both lists gain one entry per Player-tagged object, in the same order, so dealWithCamera
        // can disable each player's pair.
        foreach (var o in GameObject.FindGameObjectsWithTag("Player"))
        {
           playerMovements.Add(o.GetComponent<PlayerMovement>());
           playerClamp.Add(o.GetComponent<GameObjectCameraClamp>());
        }
    }

    void Update()
    {
        if (Debug.isDebugBuild)
        {
            // Reading the key only inside the debug-build check means release builds can never
            // enter this mode.
            if (!freecamEnabled && Input.GetKeyDown(freeCamEnableKey))
            {
                freecamEnabled = true;
                dealWithCamera();
            } else if(freecamEnabled && Input.GetKeyDown(freeCamEnableKey))
            {
                Debug.LogWarning("for exit free cam mode restart game with R (in debug build)");
            }
        }
        if (freecamEnabled) {
                float x = Input.GetAxis("Horizontal");
                float y = Input.GetAxis("Vertical");
                // The step is not scaled by Time.deltaTime, so the speed is in units per frame: at
                // speed 0.1 with full right input, the camera moves 0.1 on x every frame.
                cameraTransform.position += new Vector3(x, y) * freeCamMovementSpeed;
        }

    }
    void dealWithCamera()
    {
        // Clearing the targets stops ProCamera2D from pulling the camera back toward the players.
        ProCamera2D.Instance.RemoveAllCameraTargets(0);
        ProCamera2D.Instance.UpdateType = UpdateType.LateUpdate;
        // Each optional extension is looked up first and disabled only when the camera carries it,
        // so cameras without it do not fail.
        if (cameraTransform.GetComponent<ProCamera2DZoomToFitTargets>() != null)
        {
            cameraTransform.GetComponent<ProCamera2DZoomToFitTargets>().enabled = false;
        }
        if (cameraTransform.GetComponent<ProCamera2DNumericBoundaries>() != null)
        {
            cameraTransform.GetComponent<ProCamera2DNumericBoundaries>().enabled = false;
        }
        // Turning off movement and clamping leaves the players in place while the camera roams
        // freely.
        foreach (var pm in playerMovements)
        {
            pm.enabled = false;
        }
        foreach (var pc in playerClamp)
        {
            pc.enabled = false;
        }

    }
}
