/*
 * Moves the object along its local up axis at a speed that ramps between -maxSpeed and maxSpeed,
 * steered by the active InControl device's right trigger. Update compares the trigger with last
 * frame's value to start or end a ramp. FixedUpdate turns the time since that event into a speed
 * and translates the transform.
 */
using UnityEngine;
using InControl;

public class LerpOnSpacebarScript : MonoBehaviour {
    public float duration = 1f;
    private InputDevice inputDevice;
    public float maxSpeed = 10f;

    public bool isLerping;
    float timeStartedLerping;
    float timeEndedLerping;

    public float accel;
    public float prevAccel;
    public float minSpeed;

    public float currSpeed;
    public float startSpeed;

    /// <summary>
    /// Both ramp methods take the current speed as the new start, so a fresh ramp carries on from
    /// wherever the last one stopped.
    /// </summary>
    void StartLerping()
    {
        isLerping = true;
        timeStartedLerping = Time.time;

        startSpeed = currSpeed;
    }

    void EndLerping()
    {
        isLerping = false;
        timeEndedLerping = Time.time;

        startSpeed = currSpeed;
    }

    void Update()
    {
        inputDevice = InputManager.ActiveDevice;
        accel = inputDevice.RightTrigger;

        // Every frame in which the trigger rises restarts the ramp clock; an unchanged value
        // starts and ends nothing.
        if (accel > prevAccel)
        {
            StartLerping();
        }

        if (prevAccel > accel)
        {
            EndLerping();
        }

        prevAccel = accel;
    }

    void FixedUpdate()
    {
        if (isLerping)
        {
            float timeSinceStarted = Time.time - timeStartedLerping;
            float percentageComplete = timeSinceStarted / duration;

            // Mathf.Lerp clamps the fraction to 0..1: with startSpeed 0, maxSpeed 10 and duration
            // 1, half a second gives 5, and from one second on the speed stays 10.
            currSpeed = Mathf.Lerp(startSpeed, maxSpeed, percentageComplete);
        }
        else
        {
            float timeSinceEnded = Time.time - timeEndedLerping;
            float percentageComplete = timeSinceEnded / duration;
            
            // Once released, the speed keeps falling past zero toward -maxSpeed, so the object
            // ends up moving backwards.
            currSpeed = Mathf.Lerp(startSpeed, -maxSpeed, percentageComplete);
        }

        transform.Translate(Vector3.up * Time.deltaTime * currSpeed);
    }
}
