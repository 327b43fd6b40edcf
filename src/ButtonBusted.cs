/*
 * Once the game is over and its renderer is visible, waits delay seconds after each enable, then
 * enables its collider. On the first confirm press it calls GameManager.ViewResults, and clicked
 * blocks any later call.
 */
using UnityEngine;

public class ButtonBusted : MonoBehaviour {

	bool clicked;

	private float delay = 0.4f;

	private float timer;

	public Renderer myRend;

	public Collider myColl;

	void Start ()
	{
		if (myColl)
		{
			myColl.enabled = false;
		}
		clicked = false;		
	}


	void Update () 
	{
		if (!GameManager.Instance.gameOver || clicked || (myRend != null && !myRend.enabled)) return;

		if (Time.time < timer)
		{
			if (myColl) myColl.enabled = false;
			return;
		}
		if (myColl) myColl.enabled = true;

		if (GamepadManager.Instance.Confirm())
		{
			Click();
		}
	}

	void Click ()
	{
		if (clicked)
		{
			return;
		}
		else
		{
			clicked = true;
			GameManager.Instance.ViewResults();
		}
	}

	void OnEnable()
	{
		// Restarts the 0.4 s lockout every time the object is enabled.
		timer = Time.time + delay;
	}
}
