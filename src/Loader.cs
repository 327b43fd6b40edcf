/*
 * Runs when a scene loads. For each of five manager singletons, it instantiates the assigned
 * prefab only while that manager's class reports no Instance, so a scene that already has the
 * managers keeps just one of each.
 */
using UnityEngine;

public class Loader : MonoBehaviour {

	public GameObject gameManager;
	public GameObject soundManager;
	public GameObject challengeManager;
	public GameObject naviManager;
	public GameObject upgradeManager;

    void Awake() {

        // The managers are checked in a fixed order, game manager first, and only this branch logs
        // when an instance already exists.
        if (GameManager.Instance == null) {
            Debug.Log("Creating gameManager...");
            Instantiate(gameManager);
        } else {
            Debug.Log("GameManager already found");
        }

        if (SoundManager.Instance == null) {
            Debug.Log("Creating soundManager...");
            Instantiate(soundManager);
        }

        if (ChallengeManager.Instance == null) {
            Debug.Log("Creating challengeManager...");
            Instantiate(challengeManager);
        }

        if (NaviManager.Instance == null) {
            Debug.Log("Creating naviManager...");
            Instantiate(naviManager);
        }

        if (UpgradeManager.Instance == null) {
            Debug.Log("Creating upgradeManager...");
            Instantiate(upgradeManager);
        }

    }
}
