/*
 * In multiplayer, keeps a marker on the screen border that points toward a target whenever this
 * object's sprite is off camera. Start spawns the marker from markerPrefab. Each Update, unless
 * the level controller reports the room destroyed, RecalcEdge casts a ray from the screen centre
 * toward the target, finds where it crosses the border with RecalcPosition and CalcOffset, then
 * rotates the marker through MarkerContainer.setMarker and moves it to that point. The marker is
 * then shown only while the sprite is not visible.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ObjectOutsideOfCameraTracker : MonoBehaviour {
	public bool isOut;
	public SCREENEDGE edge;

	public Transform objectToFollow;
	public GameObject markerPrefab;

	private GameObject activeMarker;
	private Vector2 direction;
	private SpriteRenderer objectSr;
	private MarkerContainer markerContainer;
	private LevelDamageLimitController roomDmg;

	private void OnEnable() {
		roomDmg = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
		// Outside multiplayer the component turns itself off, so Update never runs.
		if(!MechanicsHelper.isMultiplayer()) { enabled = false; }
	}

	private void Start() {
		createMarkObject();
		objectSr = this.GetComponent<SpriteRenderer>();
		// With no target assigned, the tracker follows its own transform.
		if(!objectToFollow) { objectToFollow = this.GetComponent<Transform>(); }
	}

	private void Update() {
		if(roomDmg.roomDestroyed)
			return;

		RecalcEdge();
		activeMarker.SetActive(!objectSr.isVisible);
	}

    /// <summary>
    /// locates an edge by direction
    /// </summary>
    private bool RecalcEdge() {
		if(!objectToFollow) { return false; }

		// World-space vector from the point under the screen centre to the target; RecalcPosition
		// uses only its direction.
		Vector2 difference = (Vector2)objectToFollow.position - (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Vector2 offset = RecalcPosition(difference);

		float x = offset.x + Screen.width / 2f;
		float y = offset.y + Screen.height / 2f;

		// Edge stays NONE while the crossing point lies inside the screen.
		this.edge = SCREENEDGE.NONE;

		if(x < 0) {
			this.edge = SCREENEDGE.LEFT;
			markerContainer.setMarker(this.edge);
		} else if(x > Screen.width) {
			this.edge = SCREENEDGE.RIGHT;
			markerContainer.setMarker(this.edge);
		} else if(y < 0) {
			this.edge = SCREENEDGE.BOTTOM;
			markerContainer.setMarker(this.edge);
		} else if(y > Screen.height) {
			this.edge = SCREENEDGE.TOP;
			markerContainer.setMarker(this.edge);
		}

		// Clamping moves the non-crossing coordinate onto the border: at 45 degrees on a 1920x1080
		// screen, x = 1500 is kept and y = 1500 becomes 1080.
		x = Mathf.Clamp(x, 0, Screen.width);
		y = Mathf.Clamp(y, 0, Screen.height);

		Vector2 othOffset = (Vector2)objectToFollow.position - (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));

		if(activeMarker) {
			activeMarker.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));
			// ScreenToWorldPoint with a screen z of 0 returns a point at the camera's depth, so z
			// is reset to 0 to put the marker on the 2D play plane.
			activeMarker.transform.position = new Vector3(activeMarker.transform.position.x, activeMarker.transform.position.y, 0);
		}

        // True when the target is farther from the screen-centre point than from the marker point.
        return difference.magnitude > othOffset.magnitude;
	}

	/// <summary>
	/// Returns how far a ray at the given angle moves along x while it moves distance along y,
	/// which is distance * cos(angle) / |sin(angle)|; each branch writes that out for one quadrant.
	/// </summary>
	private float CalcOffset(float angle, float distance) {
		// The angle - PI/2 passed in by RecalcPosition can drop below -PI, so it is wrapped back
		// into range.
		if(angle < -Mathf.PI) {
			angle += 2 * Mathf.PI;
		}

		if(angle > Mathf.PI * 0.5f && angle < Mathf.PI) {
			return -1 * Mathf.Sin(angle - Mathf.PI * 0.5f) * (distance / Mathf.Cos(angle - Mathf.PI * 0.5f));
		} else if(angle > 0 && angle < Mathf.PI * 0.5f) {
			return 1 * Mathf.Sin(Mathf.PI * 0.5f - angle) * (distance / Mathf.Cos(Mathf.PI * 0.5f - angle));
		} else if(angle < 0 && angle > Mathf.PI * -0.5f) {
			return 1 * Mathf.Sin(Mathf.PI * 0.5f + angle) * distance / Mathf.Cos(Mathf.PI * 0.5f + angle);
		} else if(angle < Mathf.PI * -0.5f && angle > -Mathf.PI) {
			return -1 * Mathf.Sin((-angle) - Mathf.PI * 0.5f) * (distance / Mathf.Cos((-angle) - Mathf.PI * 0.5f));
		} else if(angle == 0) {
			return Mathf.Infinity;
		} else if(angle == Mathf.PI || angle == -Mathf.PI) {
			return Mathf.NegativeInfinity;
		}

		return 0;
	}

	private Vector2 RecalcPosition(Vector2 v) {
		float angle = Mathf.Atan2(v.normalized.y, v.normalized.x);

		// x is where the ray meets the top or bottom border, and y is where it meets a side
		// border, both measured from the centre. Example at 45 degrees on 1920x1080: x = 540, y =
		// 960, giving 1500 and 1500 after the centre is added, so the edge is TOP.
		return new Vector2(CalcOffset(angle, Screen.height / 2f), CalcOffset(angle - Mathf.PI * 0.5f, Screen.width / 2f));
	}

	/// <summary>
    /// create markers
    /// </summary>
	private void createMarkObject() {
		// The marker starts at the origin and inactive, and Update toggles it.
		activeMarker = Instantiate(markerPrefab, Vector3.zero, Quaternion.identity);
		markerContainer = activeMarker.GetComponent<MarkerContainer>();
		activeMarker.SetActive(false);
	}
}
