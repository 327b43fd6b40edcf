using UnityEngine;

/// <summary>
/// Charges the penalty as soon as the object exists, so spawning it is the death event.
/// </summary>
public class CivilianDeath : MonoBehaviour {

    public int moneyPenalty = 50;

	// Use this for initialization
	void Awake () {
        // Runs in Awake, so GameManager.Instance must already exist.
        GameManager.Instance.MoneyLoss(moneyPenalty);
	}
	

}
