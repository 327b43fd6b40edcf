/*
 * Drops up to maxCopies clones of drawable at its current position and rotation, one every
 * frequency seconds starting at once, leaving a visible trail.
 */
using UnityEngine;

public class DebugDrawMe : MonoBehaviour {

    public GameObject drawable;
    public int maxCopies = 10;
    public float frequency = 0.5f;

	// Use this for initialization
	void Start () {
        InvokeRepeating("MakeCopy", 0f, frequency);
   
	}
	

    void MakeCopy()
    {
        if (maxCopies <= 0)
        {
            
            return; }
        Instantiate(drawable, drawable.transform.position, drawable.transform.rotation);
        maxCopies--;
    }
}
