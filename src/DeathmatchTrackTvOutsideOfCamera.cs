/*
 * Keeps a marker at the screen edge where a ray from the screen centre towards the followed object
 * leaves the screen rectangle. It also tells the marker which edge that is. The marker is shown
 * only while this object's sprite is not visible and the deathmatch controller reports no TV down.
 */
using UnityEngine;

public class DeathmatchTrackTvOutsideOfCamera : MonoBehaviour {
    public SCREENEDGE edge = SCREENEDGE.NONE;
    public Transform objectToFollow;
    public GameObject markerPrefab;
    GameObject activeMarker = null;
    Vector2 direction = new Vector2();
    SpriteRenderer objectSr;
    MarkerContainer markerContainer;
    DeathmatchController dmController;

    void Start() {
        dmController = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathmatchController>();
        createMarkObject();
        objectSr = GetComponent<SpriteRenderer>();

        if (!objectToFollow) {
            objectToFollow = GetComponent<Transform>();
        }
    }

    void Update() {
        // The edge and marker position are updated before the sprite check, so they stay current
        // while the marker is hidden.
        RecalcEdge();
        if (objectSr == null) {
            activeMarker.SetActive(false);
            return;
        }
        activeMarker.SetActive(!objectSr.isVisible && !dmController.IsAnyTvDown);


    }

    bool RecalcEdge() {
        if (!objectToFollow)
            return false;

        Vector2 direction = objectToFollow.position - Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        Vector2 resultingDir = RecalcPosition(direction);
        float test_x = resultingDir.x + (Screen.width / 2f);
        float test_y = resultingDir.y + (Screen.height / 2f);
        // The edge is reset every frame and set only when the exit point lies off screen. The
        // horizontal tests run first, so a point past both a side and the top counts as LEFT or
        // RIGHT.
        edge = SCREENEDGE.NONE;
        if (test_x < 0) {
            edge = SCREENEDGE.LEFT;
            markerContainer.setMarker(edge);
        } else if (test_x > Screen.width) {
            edge = SCREENEDGE.RIGHT;
            markerContainer.setMarker(edge);
        } else if (test_y < 0) {
            edge = SCREENEDGE.BOTTOM;
            markerContainer.setMarker(edge);
        } else if (test_y > Screen.height) {
            edge = SCREENEDGE.TOP;
            markerContainer.setMarker(edge);
        }

        // Example on a 1920 by 1080 screen at 45 degrees: the offsets (540, 960) give a test point
        // of (1500, 1500). test_y is past the height, so the edge is TOP, and clamping puts the
        // marker at (1500, 1080), where the ray meets the top edge.
        test_x = Mathf.Clamp(test_x, 0f, Screen.width);
        test_y = Mathf.Clamp(test_y, 0f, Screen.height);

        Vector2 edgeToTestDir = (Vector2)objectToFollow.position - (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(test_x, test_y, 0));
        if (activeMarker) {
            activeMarker.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(test_x, test_y, 0));
            activeMarker.transform.position = new Vector3(activeMarker.transform.position.x, activeMarker.transform.position.y, 0);
        }
        return direction.magnitude > edgeToTestDir.magnitude;

    }

    /// <summary>
    /// Each branch works out to d·cos(a)/|sin(a)|, the horizontal offset where a ray at angle a
    /// crosses a horizontal line at distance d. A horizontal ray gets an infinity of matching sign,
    /// and an exactly vertical ray falls through to 0.
    /// </summary>
    float CalcOffset(float a, float d) {
        if (a < -Mathf.PI) {
            a += Mathf.PI * 2;
        }
        if (a > Mathf.PI / 2 && a < Mathf.PI) {
            return -Mathf.Sin(a - Mathf.PI / 2) * (d / Mathf.Cos(a - Mathf.PI / 2));
        } else if (a > 0 && a < Mathf.PI / 2) {
            return Mathf.Sin(Mathf.PI / 2 - a) * (d / Mathf.Cos(Mathf.PI / 2 - a));
        } else if (a < 0 && a > -Mathf.PI / 2) {
            return Mathf.Sin(Mathf.PI / 2 + a) * (d) / Mathf.Cos(Mathf.PI / 2 + a);
        } else if (a < -Mathf.PI / 2 && a > -Mathf.PI) {
            return -Mathf.Sin(-a - Mathf.PI / 2) * (d / Mathf.Cos(-a - Mathf.PI / 2));
        } else if (a == 0) {
            return float.PositiveInfinity;
        } else if (a == Mathf.PI || a == -Mathf.PI) {
            return float.NegativeInfinity;
        }
        return 0;
    }

    Vector2 RecalcPosition(Vector2 v) {
        float ang = Mathf.Atan2(v.normalized.y, v.normalized.x);
        // The shift by -π/2 reuses CalcOffset for the vertical offset at the side, at distance
        // w/2. Example: angle 0 gives x = +∞ and y = 0, so the marker is clamped to the right edge
        // at half height.
        return new Vector2(CalcOffset(ang, Screen.height / 2f), CalcOffset(ang - Mathf.PI / 2, Screen.width / 2f));
    }

    void createMarkObject() {
        activeMarker = Instantiate(markerPrefab, Vector3.zero, Quaternion.identity);
        markerContainer = activeMarker.GetComponent<MarkerContainer>();
        activeMarker.SetActive(false);
    }
}
