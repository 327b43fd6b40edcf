using UnityEngine;

public class UpgradeChangeCar : MonoBehaviour { //test script for changing between arbitrary objects (game vehicles)

	private int current;
	public TextMesh myText;
	private GameObject[] garageVehicles;
	private Renderer[] carParts;
	private Texture2D myPaint;
	public Transform paikka;
	private float[] offsets = new float[]{0.07f,-0.016f,-0.051f,0.29f,-0.127f};

	private void Awake() { //construct vehicle models on startup, as the vehicle button does
		garageVehicles = new GameObject[GameManager.Instance.getVehicleCount()];
		for(int i = 0; i < garageVehicles.Length; i++){
			GameObject newCar = GameManager.Instance.MeshOnlyFromVehiclePrefab(i);
			newCar.transform.position = paikka.position;
			if(i<offsets.Length)newCar.transform.position += Vector3.up*offsets[i];
			newCar.transform.rotation = paikka.rotation;
			newCar.transform.parent = paikka;
			garageVehicles[i] = newCar;
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	void Repaint(){
		carParts = garageVehicles [UpgradeManager.Instance.getCurrentVehicleIndex ()].gameObject.GetComponentsInChildren<Renderer>();
		myPaint = GameManager.Instance.getTexture (UpgradeManager.Instance.getCurrentVehiclePaint ());
		for(int i = 0; i < carParts.Length;i++){
			carParts[i].material.mainTexture = myPaint;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Previous and Next wrap the index at both ends of the car list.
	/// </summary>
	private void Previous(){
		SoundManager.Instance.MenuSelection();
		current--;
		if(current<0)current = UpgradeManager.Instance.getCarCount()-1;
		UpdateText();
	}
	
	private void Next(){
		SoundManager.Instance.MenuSelection();
		current++;
		if(current>UpgradeManager.Instance.getCarCount()-1)current = 0;
		UpdateText();
	}

	private void HideAll(){
		foreach(GameObject g in garageVehicles)g.SetActive(false);
	}

	private void UpdateText(){
		// Repaint runs once the newly selected car is shown, so that car gets its paint.
		HideAll ();
		
		UpgradeManager.Instance.CurrentVehicle (current);
		myText.text = UpgradeManager.Instance.getCarName (current);
		UnhideCurrent ();
		Repaint ();
	}

	private void UnhideCurrent(){
		garageVehicles[UpgradeManager.Instance.getCurrentVehicleIndex()].SetActive(true);
	}
}
