/*
 * Turns the object about its local up axis from horizontal input, scaled by speed.
 */
using UnityEngine;

[System.Serializable]
public class rotateCtrl : MonoBehaviour {
	public float speed;

	public rotateCtrl() {
		speed = 10;
	}
	
	public virtual void  Update () 
	{
		// Multiplying by deltaTime gives degrees per second, so full input turns 10°/s by default.
		this.transform.Rotate(Vector3.up * Input.GetAxis("Horizontal") * Time.deltaTime * speed);
	}
	
	public virtual void Main() {}
}
