/*
 * Turns this object about the world up axis from the keyboard.
 */
using System;
using UnityEngine;

[System.Serializable]
public class rotateCam : MonoBehaviour
{
	public float speed;
	public rotateCam()
	{
		speed = 6;
	}

	public virtual void Start()
	{
	}

	public virtual void LateUpdate()
	{
		if (Input.GetKey("u"))
			transform.Rotate((Vector3.up * Time.deltaTime * speed), Space.World);
		else if (Input.GetKey("i"))
			transform.Rotate((-Vector3.up * Time.deltaTime * speed), Space.World);
	}
}
