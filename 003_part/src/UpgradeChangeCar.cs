using UnityEngine;

public class UpgradeChangeCar : MonoBehaviour { //test script for changing between arbitrary objects (game vehicles)

	private int current;
	public TextMesh myText;
	private GameObject[] garageVehicles;
	private Renderer[] carParts;
	private Texture2D myPaint;
	public Transform paikka;
	private float[] offsets = new float[]{0.07f,-0.016f,-0.051f,0.29f,-0.127f};

	private void Awake() {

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
		// Repaint runs before CurrentVehicle, so it paints the car selected before this change.
		HideAll ();
		Repaint ();
		
		UpgradeManager.Instance.CurrentVehicle (current);
		myText.text = UpgradeManager.Instance.getCarName (current);
		UnhideCurrent ();
	}

	private void UnhideCurrent(){
		garageVehicles[UpgradeManager.Instance.getCurrentVehicleIndex()].SetActive(true);
	}
}
