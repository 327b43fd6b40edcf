/*
 * Jitters the local position randomly around its starting point for a while, then snaps it back.
 * ShakeMe restarts the shake, and autoShake starts one on Awake.
 */
using UnityEngine;

public class Shake : MonoBehaviour {

    public   bool autoShake;
    public float duration = 0.4f;
    private float initDuration = 0.4f;
    public float amplitude = 0.2f;
    public float decreaseFactor = 2f;

    Vector3 originalPos;

    void Awake() {
        originalPos = transform.localPosition;
        // duration counts the time left, and initDuration keeps the configured length. With 0.4
        // and a factor of 2, a shake lasts 0.2 seconds.
        initDuration = duration;
        duration = 0.0f;

        if (autoShake) {
            ShakeMe();
        }

    }

    void Update() {
        Shaking();
    }

    public void ShakeMe() {
        duration = initDuration;
    }

    void Shaking() {
        if (duration > 0) {
            // Each frame's offset is a random point inside a sphere of radius amplitude.
            transform.localPosition = originalPos + Random.insideUnitSphere * amplitude;

            duration -= Time.deltaTime * decreaseFactor;
        }
        else {
            duration = 0f;
            transform.localPosition = originalPos;
        }
    }
}
