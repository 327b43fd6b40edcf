/*
 * An invisible trigger pulls objects on the HaveMagnet layer toward its centre while they stay
 * inside, until the game is over.
 */
using UnityEngine;

public class ScoreMagnet : MonoBehaviour {

    public Renderer rendi;
    public float radius = 5.0f;
    public float magnetForce = 10.0f;

    // Use this for initialization
    void Start() {

        if (!rendi) {
            rendi = gameObject.GetComponent<Renderer>();
        }
        rendi.enabled = false;

        // The uniform scale is set from radius, so the trigger's size grows with radius.
        transform.localScale = Vector3.one * radius;

    }

    void OnTriggerStay(Collider other) {

        if (GameManager.Instance.gameOver) {
            return;
        }

        if (other.gameObject.layer == (int)Layers.HaveMagnet) {
            Vector3 v3 = transform.position - other.transform.position;
            // The pull is proportional to the distance. At 2 units with force 10, the object moves
            // 20 × deltaTime toward the centre, slowing as it closes in.
            other.transform.Translate(v3 * Time.deltaTime * magnetForce, Space.World);
        }
    }

}
