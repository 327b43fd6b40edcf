using UnityEngine;

public class slideMan : MonoBehaviour { //attached to vehicle prefabs, fixes exaggerated floaty driving behaviour originally meant for car drifting, but ended up making certain cars not able to turn properly

	public bool sladissa;
	public Rigidbody rb;
	public WheelCollider[] wheels;
	public float angleLimit = 30f;
	public float speedLimit = 15f;
	public float lowSpeed = 5f;
	public float lowAngle = 10f;

	// Use this for initialization
	void Start () {
		Pito (); //start with high stiffness
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 forwa = transform.forward; //car direction vector
		Vector3 veloc = rb.velocity; //world velocity of rigidbody
		// summ is used only for the debug ray.
		Vector3 summ = forwa + veloc;//low frame rate fix
		float angle = Vector3.Angle(veloc,forwa); //angle between rb.velocity vector and forward vector
		print ("angle: " + angle + " speed: " + rb.velocity.magnitude);
		// Fast driving at more than 30 degrees from the velocity lowers side grip to 0.2; grip
		// returns to 0.99 only under 10 degrees or under 5 speed. Values in between keep the
		// current state.
		if(angle > angleLimit && rb.velocity.magnitude > speedLimit){ //steering while driving fast should lower sideway stiffness to cause drifting at least with analog steering
			Luisu();
		}else if(angle <= lowAngle || rb.velocity.magnitude <= lowSpeed){
			Pito();
		}
		Debug.DrawRay(forwa, summ, Color.magenta);
	}
	
	void Luisu(){//lower stiffness
				sladissa = true;
				foreach(WheelCollider w in wheels){
				WheelFrictionCurve sideWayFriction = w.sidewaysFriction;
				sideWayFriction.stiffness = 0.2f;
				w.sidewaysFriction = sideWayFriction;;
				}
	}
	void Pito(){ //high stiffness
		foreach(WheelCollider w in wheels){
		WheelFrictionCurve sideWayFriction = w.sidewaysFriction;
		sideWayFriction.stiffness = 0.99f;
		w.sidewaysFriction = sideWayFriction;
		}
		sladissa = false;
	}
}
