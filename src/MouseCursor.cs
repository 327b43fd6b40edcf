/*
 * Hides the cursor and, once a second, shows it only after the mouse moves more than moveTreshold
 * pixels on either axis, hiding it again after a quiet second.
 */
using UnityEngine;

public class MouseCursor : MonoBehaviour {

	private float timer = 1.0f; // set to how long mouse input must be stopped to hide the mouse.
	private float lastMove = 0.0f;
	private float myMousePosX;
	private float myMousePosY;
	private float moveTreshold = 40.0f;

	void Start()
	{
		Cursor.visible = false;
		InvokeRepeating("MouseMovement", 1.0f, 1.0f);
	}

	void MouseMovement()
	{
		if (Time.time > lastMove + timer)
		{
			Cursor.visible = false;
		}

		// Movement is measured against the position stored by the previous tick, not accumulated
		// across ticks.
		if (Input.mousePosition.x - myMousePosX > moveTreshold 
			|| Input.mousePosition.x - myMousePosX < -moveTreshold
			|| Input.mousePosition.y - myMousePosY > moveTreshold
			|| Input.mousePosition.y - myMousePosY < -moveTreshold)
		{
			lastMove = Time.time;
			Cursor.visible = true;
		}

		myMousePosX = Input.mousePosition.x;
		myMousePosY = Input.mousePosition.y;
	}
}
