/*
 * Scrolls an Image sideways in an endless loop. Start doubles the rect's width and offsets it by
 * half the sprite's width. Update moves it at moveSpeed per second. Once it has travelled one
 * sprite width, Update snaps it back to the starting position, so the pattern keeps repeating.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRectTransformRepeater : MonoBehaviour
{
	public enum MoveDirection
	{
		Left,
		Right
	}

	public MoveDirection moveDirection;
	public float moveSpeed;
	RectTransform rect;
	Image img;
	float imgWidth;
	Vector2 startingPos;

	// Use this for initialization
	void Start ()
	{
		img = GetComponent<Image> ();
		rect = GetComponent<RectTransform> ();
		// Sprite width in pixels; the loop period depends on it.
		imgWidth = img.sprite.rect.width;
		rect.sizeDelta = new Vector2 (rect.rect.width * 2f, rect.rect.height);

		switch (moveDirection)
		{
			case MoveDirection.Left:
				startingPos = new Vector2 (imgWidth / 2, rect.anchoredPosition.y);
				rect.anchoredPosition = startingPos;
				break;
			case MoveDirection.Right:
				startingPos = new Vector2 (- imgWidth / 2, rect.anchoredPosition.y);
				rect.anchoredPosition = startingPos;
				break;
			default:
				break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (moveDirection)
		{
			case MoveDirection.Left:
				rect.anchoredPosition -= new Vector2 (moveSpeed, 0f) * Time.deltaTime;
				// Starting at +w/2 and wrapping below -w/2 makes the travel one sprite width, e.g.
				// 256 wide runs from 128 to -128.
				if (rect.anchoredPosition.x < - imgWidth / 2)
				{
					rect.anchoredPosition = startingPos;
				}
				break;
			case MoveDirection.Right:
				// Moving right checks the bound before moving, so the element can sit past +w/2
				// for one frame.
				if (rect.anchoredPosition.x > imgWidth / 2)
				{
					rect.anchoredPosition = startingPos;
				}
				rect.anchoredPosition += new Vector2 (moveSpeed, 0f) * Time.deltaTime;
				break;
			default:
				break;
		}

	}
}
