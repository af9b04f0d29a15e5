/*
 * Points an edge marker sprite in a given direction and hides it once the room is destroyed. Start
 * finds the Room-tagged object and subscribes disableSprite to its RoomDamageHandler.OnRoomDestroy
 * event. OnDestroy removes that subscription so the handler stops calling into a destroyed marker.
 */
using UnityEngine;

public class MarkerContainer : MonoBehaviour {
	private Vector3 markerOffset;
	private SpriteRenderer sr;
	private RoomDamageHandler roomDmg;

	private void OnEnable() { }

	private void Start() {
		if(GameObject.FindGameObjectWithTag("Room") != null) {
			roomDmg = GameObject.FindGameObjectWithTag("Room").GetComponent<RoomDamageHandler>();
			roomDmg.OnRoomDestroy += disableSprite;
		}
		
		sr = this.GetComponent<SpriteRenderer>();
		markerOffset = sr.bounds.size;
	}

	/// <summary>
	/// sets the rotation of a marker to follow directions
	/// </summary>
	public void setMarker(SCREENEDGE edge) {
		// Right is 0 degrees and each other edge adds a quarter turn counterclockwise: top 90,
		// left 180, bottom 270; NONE or any other value leaves the rotation as it was.
		switch(edge) {
			case SCREENEDGE.BOTTOM:
				transform.rotation = Quaternion.Euler(0, 0, 270f);
				break;
			case SCREENEDGE.TOP:
				transform.rotation = Quaternion.Euler(0, 0, 90f);
				break;
			case SCREENEDGE.LEFT:
				transform.rotation = Quaternion.Euler(0, 0, 180f);
				break;
			case SCREENEDGE.RIGHT:
				transform.rotation = Quaternion.Euler(0, 0, 0f);
				break;
			}
	}

	public void disableSprite() {
		sr.enabled = false;
	}

	private void OnDestroy() {
		if(roomDmg != null) {
			roomDmg.OnRoomDestroy -= disableSprite;
		}
	}
}
