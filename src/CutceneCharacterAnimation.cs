/*
 * Animates a UI character between three poses: state 0 moves it in from the start pose, state 2
 * moves it out to the end pose, and any other state holds the rest pose. SetState picks the state
 * and restarts the clock. Each frame UpdateEx advances the clock and sets scale, local position
 * and a white tint with the computed alpha on every image under root. When the move completes,
 * state is copied into currentState and further updates are skipped.
 */
using UnityEngine;

public class CutceneCharacterAnimation : MonoBehaviour
{

	public RectTransform root;

	public Vector3 startPostion;
	public Vector3 position;
	public Vector3 endPosition;


	public float startScale;
	public float scale;
	public float endScale;

	/// <summary>
	/// Progress of the current move, from 0 to 1; it rises by speed per second, so speed 2
	/// completes a move in half a second.
	/// </summary>
	public float time;
	public float speed;

	public int state;
	/// <summary>
	/// Starts at -1 so that the first state set, even 0, still runs its move.
	/// </summary>
	public int currentState = -1;

	UnityEngine.UI.Image[] images;

	void Start () {
		StartEx ();
	}

	public virtual void StartEx()
	{
		images = root.GetComponentsInChildren<UnityEngine.UI.Image>();
	}

	public virtual void SetState(int newState)
	{
		if (newState == state)
						return;
		state = newState;
		time = 0;
	}

	public virtual void UpdateEx()
	{
		if (state == currentState)
						return;
		if (time < 1) {
						time += Time.deltaTime * speed;

						if (time > 1)
								time = 1;

						float sc = scale;
						// Sine ease-out used for scale only: at time 0.5 it gives about 0.707, so
						// scale is 71% of the way while position is halfway.
						float easedTime = Mathf.Sin (time * (Mathf.PI / 2));
						float al = 1;
						Vector3 pos = position;

						switch (state) {
						case 0:
							sc = Mathf.Lerp (startScale, scale, easedTime);
							pos = new Vector3 (Mathf.Lerp (startPostion.x, position.x, time), Mathf.Lerp (startPostion.y, position.y, time), Mathf.Lerp (startPostion.z, position.z, time));
							al = time;

						break;
						case 2:
							sc = Mathf.Lerp (scale, endScale, easedTime);
							pos = new Vector3 (Mathf.Lerp (position.x, endPosition.x, time), Mathf.Lerp (position.y, endPosition.y, time), Mathf.Lerp (position.z, endPosition.z, time));
							al = 1 - time;
							break;

						}



						root.transform.localScale = new Vector3 (sc, sc, sc);
						root.transform.localPosition = pos;

						for (int i = 0; i < images.Length; i++)
								images [i].color = new Color (1, 1, 1, al);

						if (time >= 1)
								currentState = state;
		}



	}



	void Update () 
	{
		UpdateEx ();
	}
}
