using UnityEngine;

/// <summary>
/// If player gets too close to all the raiders in camp, raid him(or et.)
/// </summary>
public class RaiderNest : MonoBehaviour {

    void OnTriggerEnter(Collider other) {
        if ( other.transform.root.gameObject.tag == "Player") {
            GameManager.Instance.AlertRaiders();
            // Deactivated after the first player entry so the raiders are alerted only once.
            gameObject.SetActive(false);
        }
    }
}
