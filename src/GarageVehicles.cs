using UnityEngine;

public class GarageVehicles : MonoBehaviour {

	public GameObject[] garageVehicles;

	// Use this for initialization
	void Start () {
		foreach(GameObject g in garageVehicles)g.SetActive(false);
		garageVehicles[UpgradeManager.Instance.getCurrentVehicleIndex()].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		// Shows only the currently selected vehicle, recomputed every frame.
		foreach(GameObject g in garageVehicles)g.SetActive(false);
		garageVehicles[UpgradeManager.Instance.getCurrentVehicleIndex()].SetActive(true);
	}
}
