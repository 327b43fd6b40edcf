using UnityEngine;

// The heist goal that GameManager.GetawayStart places at a "Finish" place: the player driving in delivers the crew.
public class HeistGoal : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.transform.root.gameObject.tag == "Player") {
			GameManager.Instance.GetawayEnd(true);
		}
	}
}
