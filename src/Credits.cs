/*
 * Builds a scrolling credits roll from a text asset and scrolls it upward after a short delay.
 * CreateCredits, called from Start, reads lines of the form "index;text", clones the Text template
 * at that index and stacks the clones downward. Update then moves the parent up by h until h
 * reaches the total height y. SpeedUp adjusts the speed each frame and can reverse the scroll.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
	public TextAsset engText;
	public Text[] texts;

	float y;
	float h;
	public float spaceHeight = 60;
	public float speed = 60.0f;
	public float speedMin = 60.0f;
	public float speedMax = 600.0f;
	bool scrollBack = false;
	bool finished = false;
	/// <summary>
	/// Seconds Update waits before any scrolling starts.
	/// </summary>
	float delay = 2f;

	public bool IsFinished ()
	{
		return finished;
	}

	public void SpeedUp (bool up, bool back = false)
	{
		if (up)
		{
			// Meant to be called every frame; the growth scales with deltaTime, and the clamp
			// keeps speed within [speedMin, speedMax], 60 to 600 by default.
			speed *= 1f + 1.2f * Time.deltaTime;
		} else
		{
			speed /= 1 + 3.2f * Time.deltaTime;
		}
		speed = Mathf.Clamp (speed, speedMin, speedMax);
		scrollBack = back;
	}
	public void CreateCredits ()
	{
		string[] lines = Regex.Split (engText.text, "\n");

		Text ins;
		int which = 0;
		foreach (string line in lines)
		{
			string[] s = line.Split (';');
			// Lines that are not exactly one "index;text" pair make no Text but still add
			// spaceHeight, so they act as blank gaps.
			if (s.Length == 2)
			{
				which = int.Parse (s [0]);
				if ((which >= 0) && (which < texts.Length))
				{
					ins = Instantiate (texts [which], gameObject.transform);

					if (which != 2)
					{
						ins.text = s [1];
					} else
					{
						ins.text = s [1].ToUpper ();
					}

					ins.gameObject.transform.localPosition = new Vector3 (0, -y, 0);
				}
			}
			// y ends as the full roll height, e.g. 3 lines at 60 gives 180, which is where
			// scrolling stops.
			y += spaceHeight;
			h = 0f;
		}

		finished = false;
	}

	void Start ()
	{
		CreateCredits ();
	}


	void Update ()
	{
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			return;
		}

		if (scrollBack)
		{
			h -= Time.deltaTime * speed;
		} else if (!finished)
		{
			h += Time.deltaTime * speed;
		}

		if (h < 0f)
		{
			h = 0f;
		}

		if (h > y)
		{
			h = y;
		}

		gameObject.transform.localPosition = new Vector3 (0, h, 0);

		// While scrollBack is false, reaching y stops any further upward movement.
		finished = h >= y;
	}
}
