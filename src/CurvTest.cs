/*
 * Plots a speed curve. While the right trigger is past half, speed grows by acceleration times
 * itself per second up to the top speed, otherwise it decays the same way. The ball moves right
 * with time and up with speed.
 */
using UnityEngine;
using InControl;

public class CurvTest : MonoBehaviour {

    public Rigidbody rb;
    private InputDevice inputDevice;
    public GameObject pallo;
    [Range(0,5)] public float acceleration = 0.9f;
    public float topSpeedKMH = 180f;
    public float timeToReachTopSpeed;
    private float tmpAccel;

    public float nollastaSataanAika = 3f;

    float currentSpeedKMH = 1f;
    Vector3 nextPos = Vector3.zero;

	// Use this for initialization
	void Start () {
        nollastaSataanAika /= 3.21f;
        // Turns km/h into m/s, e.g. 180 becomes 50.
        topSpeedKMH /= 3.6f;
    }
	
	void FixedUpdate () {
        inputDevice = InputManager.ActiveDevice;
        tmpAccel = inputDevice.RightTrigger;

        if (tmpAccel > 0.5f && currentSpeedKMH < topSpeedKMH)
        {
            // For example speed 10, acceleration 0.9 and a 0.02 s step add 0.18.
            currentSpeedKMH += (currentSpeedKMH * acceleration * Time.deltaTime);
        }
        else
        {
            currentSpeedKMH -= (currentSpeedKMH * acceleration * Time.deltaTime);
             
        }
        
        currentSpeedKMH = Mathf.Clamp(currentSpeedKMH, 0f, topSpeedKMH);
        nextPos.y = currentSpeedKMH;
        nextPos.x += Time.deltaTime;
        pallo.transform.position = nextPos;
        
    }
}
