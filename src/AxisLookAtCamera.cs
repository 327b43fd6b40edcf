using UnityEngine;
//Lets our gameobject always look at the target with the camera as up axis

public class AxisLookAtCamera : MonoBehaviour
{
public Transform target;
public Camera cameraToLookAt;
public Vector3 worldUp;

void SetCamera(Camera kamera){
cameraToLookAt=kamera;
}

void LateUpdate()        //we have to use late so that camera has a higher precedence in execution
        {
		
		if(!cameraToLookAt) return;
          // Up axis is the direction from this object to the camera, recomputed every frame.
          worldUp = cameraToLookAt.transform.position-transform.position;
        transform.LookAt (target, worldUp);  // First parameter is the target Second is up axis of your gameobject
        }
}
