/*
 * An idle character loops an animation until it is knocked over or alerted. A hit, or a trigger or
 * collision with anything outside the five ignored layers, calls Bump. Bump swaps the character
 * for a ragdoll posed like its current hierarchy, hides the children, optionally spawns an
 * explosion and deactivates the object. Alert instead detaches the character, switches on
 * navigation and its Walker, and removes this script.
 */
using UnityEngine;

/// <summary>
/// Default behaviour is to run a loop animation after Start().
/// Wanted guy's animation should feel weak (water in the pants and such). Just to humilate you some more.
/// </summary>
public class Poser : MonoBehaviour {
    Animation anim;
    Rigidbody rb;
    public CurrentVisibility currentVisibility;
    private bool bump;

    public GameObject exploPrefab;
    public GameObject ragdoll;
    string idleAnim = "driver_sadkeanu";

    void Start() {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animation>();
        anim.Play(idleAnim);
    }


    void Bump() {
        // The bump flag makes the swap happen once. Later hits, triggers or collisions return here
        // or at the checks in the handlers.
        if (bump) {
            return;
        }
        bump = true;

        Destroy(rb);

        GameObject rag = Instantiate(ragdoll);
        // The ragdoll is posed from this hierarchy before the original children are hidden.
        CopyTransformsRecurse(transform, rag);
        foreach (Transform trans in transform) {
            trans.gameObject.SetActive(false);
        }

        if (exploPrefab) {
            Instantiate(exploPrefab, transform.position, Quaternion.identity);
        }

        gameObject.SetActive(false);
    }

    //recursively attempt to find and corresponding Transform in a target hierarchy
    private void CopyTransformsRecurse(Transform src, GameObject dst ) {
        dst.transform.position =  src.position;
        dst.transform.rotation =  src.rotation;
        // Bones are matched by name one level at a time. Find with a plain name only looks at
        // direct children. A ragdoll child with no same-named source child keeps its prefab pose,
        // and its descendants are not visited.
        foreach ( Transform child in dst.transform) {
            Transform curSrc = src.Find(child.name);
            if (curSrc) {
                CopyTransformsRecurse( curSrc, child.gameObject );
            }
        }
    }

    void GotHit(int damage) {
        Bump();
    }

    void OnTriggerEnter(Collider other) {
        if (bump) {
            return;
        }

        // The empty branch means contact with these layers never bumps the character. Every other
        // layer does.
        if (other.gameObject.layer == (int)Layers.TransparentFX ||
            other.gameObject.layer == (int)Layers.Player ||
            other.gameObject.layer == (int)Layers.Orb ||
            other.gameObject.layer == (int)Layers.Powerup ||
            other.gameObject.layer == (int)Layers.Enemy) {
        }
        else {
            Bump();
        }
    }


    void OnCollisionEnter(Collision collision) {
        if (bump) {
            return;
        }

        if (collision.gameObject.layer == (int)Layers.TransparentFX ||
            collision.gameObject.layer == (int)Layers.Player ||
            collision.gameObject.layer == (int)Layers.Orb ||
            collision.gameObject.layer == (int)Layers.Powerup ||
            collision.gameObject.layer == (int)Layers.Enemy) {
        }
        else {
            Bump();
        }
    }

    void Alert() {
        Debug.Log("keanu alerted");
        transform.parent = null;
        GetComponent<SphereCollider>().enabled = false;
        GetComponent<CapsuleCollider>().enabled = true;
        GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
        Walker walkscript = GetComponent<Walker>();
        walkscript.enabled = true;
        // Start is called directly so Walker's setup runs before its Alert call. Destroying this
        // script afterwards stops Poser's trigger and collision handlers from bumping the walker.
        walkscript.Start();
        walkscript.Alert();
        Destroy(this);
    }

}
