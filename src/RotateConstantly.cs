/*
 * Spins the transform each frame about the enabled x, y and z axes, at spinni, spinniY and spinniZ
 * degrees per second scaled by frame time.
 */
using UnityEngine;

public class RotateConstantly : MonoBehaviour {
	
	public bool x, z = false;

	public int spinni = 10, spinniY = 10, spinniZ = 10;
	
	public bool y = true;
	
	// Use this for initialization
	void Start () {
		
	
	}
	
	void Update () {
		if(x)
		{
			transform.Rotate(Vector3.right * Time.deltaTime * spinni);
		}
		if(y)
		{
			transform.Rotate(Vector3.up * Time.deltaTime * spinniY);
		}
		
		if(z)
		{
			transform.Rotate(Vector3.forward * Time.deltaTime * spinniZ);
		}
		
		
	}
}
