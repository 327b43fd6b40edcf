/*
 * An idle raider. GetHim stores the first target it is given, marks the raider as moving and emits
 * a particle burst, ignoring any later calls.
 */
using UnityEngine;

public class Raider : MonoBehaviour {

    public string idleAnim = "driver_idle";
    public string runAnim = "driver_run";

    public Animation anim;
    Transform target;
    bool moving;
    public ParticleSystem particles;

    void Start() {
        // The float overload includes its maximum, so the run speed falls between 1.0 and 1.99.
        anim[runAnim].speed = UnityEngine.Random.Range(1.0f, 1.99f);
        anim.Play(idleAnim);
    }


    void Update() {

    }

    public void GetHim(GameObject player) {
        if ( moving ) {
            return;
        }
        if ( !target ) {
            target = player.transform;
        }
        moving = true;

        //blurt some particles
        if ( particles ) {
            // The int overload excludes its maximum, so this always emits exactly one particle.
            particles.Emit(UnityEngine.Random.Range(1, 2));
        }
    }

}
