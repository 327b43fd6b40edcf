/*
 * Each frame turns the object about its own up axis by speed times the right stick's horizontal
 * value, not scaled by frame time.
 */
using UnityEngine;

public class RotateRightStick : MonoBehaviour {

    public float speed = 5.0f;
    // Use this for initialization
    void Start() {

    }

    void Update()
    {
        if ( GamepadManager.Instance == null ) {
            return;
        }

        transform.Rotate(Vector3.up * speed * GamepadManager.Instance.HorizontalRightStick());
    }
}
