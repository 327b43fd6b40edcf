/*
 * Menu camera that sits in front of the target, offset up and sideways, and eases toward that spot
 * while looking at it. For the first half second of play Start runs each frame to snap into place.
 * After that the bumpers choose the side offset, the right stick zooms, and LateUpdate smooths
 * position and rotation.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour {
	
	public Transform target;
	
	private Vector3  wantedPos;
	private Quaternion wantedRot;
	float dist = 5.0f;
	float height = 2.0f;
	float angle = 2f;
	float smooth = 1.5f;
	float smoothRotate = 1.5f;
	
	// Use this for initialization
	void Start () {
		// The sideways offset uses the camera's own right vector, so it follows the camera's
		// facing, not the target's.
		wantedPos = target.position + (target.forward * dist) + (Vector3.up * height) + (transform.right*angle);
		wantedRot = target.rotation;
		wantedRot = Quaternion.LookRotation (target.position - transform.position);

		transform.localPosition  = wantedPos;
		transform.rotation = wantedRot;
	}

	void Update(){
		if(Time.time < 0.5f){
			Start();
			return;
		}

		// Bumpers set the offset outright rather than adding to it, so holding one just keeps it
		// at 2.8 or -2.7.
		if(GamepadManager.Instance.RightBumper()){
			ChangeAngle(2.8f);
		}

		if(GamepadManager.Instance.LeftBumper()){
			ChangeAngle(-2.7f);
		}

		// The stick is inverted and scaled: full push gives -0.2 a frame, so from 5 the distance
		// reaches the 4 limit in five frames.
		Distance(GamepadManager.Instance.VerticalRightStick()*-0.2f);
	}

	void Distance(float askel){
		dist += askel; 

		dist = Mathf.Clamp(dist, 4f, 8f);
	}
	void ChangeAngle(float ang){
		angle = ang;
	}
	
	void LateUpdate () {
		if(Time.time < 0.5f){
			return;
		}

		wantedPos = target.position + (target.forward * dist) + (Vector3.up * height) + (transform.right*angle);
		wantedRot = target.rotation;
		wantedRot = Quaternion.LookRotation (target.position - transform.position);

		// Smoothly move the camera towards that position
		transform.localPosition  = Vector3.Lerp (transform.localPosition, wantedPos, Time.deltaTime * smooth);
		// Lerping by deltaTime times 1.5 covers a share of the remaining gap each frame, so the
		// camera slows as it nears its goal.
		transform.rotation = Quaternion.Lerp (transform.rotation, wantedRot, Time.deltaTime * smoothRotate);
	}
}
