using UnityEngine;

public class UpgradeButton : MonoBehaviour {
	//custom unit/item button

	public GameObject popupGO; //the popup window that shows up when upgrade requested, def pop01
	public CarSkill carSkill; //type of upgrade that this button represents
	public enum CarSkill{speed,handling,armor,firepower,paint,vehicle}; //available types of upgrades
	//custom units
	private int currentLevel;
	private int currentMax;
	private int currentMin;
	public TextMesh teksti; //legacy of upgrade meters
	public TextMesh tekstiBG;//^^
	public ButtonScriptCS buttonScript;
	public string myType = string.Empty; //string representing the carSkill, converted to string to use as column name
	private int asciiCode = 9658; //ascii code of the upgrade string that represents one upgrade level
	[SerializeField] private GameObject[] garageVehicles; //Player prefabs, MeshOnlyFromVehiclePrefab
	[SerializeField] private Renderer[] carParts; //meshes that comprise vehicle prefabs mesh, vehicle prefab references these meshes for customization
	[SerializeField] private Texture2D myPaint; //textures are from GameManager textures, one paint upgrade keeps another synced
	public Transform paikka; //transform where car is positioned in the garage
	private float[] offsets = new float[]{0.07f,-0.016f,-0.051f,0.29f,-0.127f}; //car vertical offsets - customizable per-vehicle in the future
	public bool multiplePlaces; //reposition cars in the showroom to optimize for transitions
	public Transform[] paikat; //only used with multiplePlaces = true
	public Transform camTarget; //if showroom cars are repositioned, camera target 'CamTarget' moves with the car	
	public bool useCache; //setup buttons so they, and the cars, remain as how the player selected them after level loads
	private int cachedIndex; //^^
	public bool purchasedCarsOnly; //move between cars you have bought/earned
	private int current;
	private string currentPrice = "$"; //custom item meter text (hardcoded for unit type)

	/// <summary>
	/// Captures the selected vehicle on enable so OnDisable can restore it, undoing any browsing
	/// done while this button was active.
	/// </summary>
	private void OnEnable() { //set cached index
		if (useCache) {
			cachedIndex = UpgradeManager.Instance.getCurrentVehicleIndex ();
		}
	}

	private void OnDisable() { //return cached index when deactivated
		if (useCache) {
			UpgradeManager.Instance.CurrentVehicle (cachedIndex);
		}
	}

	/// <summary>
	/// Vehicle buttons build one mesh-only copy per vehicle; returns early without a GameManager,
	/// leaving the serialized array as is.
	/// </summary>
	private void Awake() { //construct vehicle models on startup
		switch(carSkill){
		case CarSkill.vehicle:
		if (GameManager.Instance == null) {
			return;
		}
		garageVehicles = null;
		garageVehicles = new GameObject[GameManager.Instance.getVehicleCount()];
		for(int i = 0; i < garageVehicles.Length; i++){
			GameObject newCar = GameManager.Instance.MeshOnlyFromVehiclePrefab(i);
				//multiples places
				if(multiplePlaces) paikka = paikat[i];

				newCar.transform.position = paikka.position;
				// Only the first five vehicles get a vertical offset; later ones sit exactly on
				// their place.
				if(i<offsets.Length)newCar.transform.position += Vector3.up*offsets[i];
				newCar.transform.rotation = paikka.rotation;
				newCar.transform.parent = paikka;
				garageVehicles[i] = newCar;
				// With multiplePlaces every car stays visible, since HideAll returns early in that
				// mode.
				if(multiplePlaces) newCar.SetActive(true);
			}
		 break;
		}
	}

	// Use this for initialization
	void Start () { //initialize previewing car for purchase, init custom item meters
		if(multiplePlaces){
			UpgradeManager.Instance.CurrentVehicle(0);
		}
		// current starts from the manager's selection, so a vehicle button opens on the car
		// already chosen.
		current = UpgradeManager.Instance.getCurrentVehicleIndex();
		myType = carSkill.ToString ();
		// The speed stat is labelled "turbo" in the meters, so myType differs from the enum name
		// here.
		if(myType=="speed")myType = "turbo";

		if (!buttonScript) {
			Debug.Log (gameObject.name + " missing script");
		}
		switch(carSkill){
		case CarSkill.vehicle:
		UpdateVehicleVisuals ();
		break;
		}
	}
	
	// Update is called once per frame
	void Update () { //back/forward between item levels, update item meter 
		// Input and meters freeze while a confirmation popup is open, so a Confirm press can't
		// queue a second purchase.
		if (UpgradeManager.Instance.PopupPhase ())
						return;
		UpdateButton ();
		
		if (!buttonScript.active)
						return;

		if (GamepadManager.Instance.Confirm ()) {
						Upgrade (1);
				} else {
			switch(carSkill){
			case CarSkill.paint:
				if(GamepadManager.Instance.RightBumper()||GamepadManager.Instance.RightToggle()){
				Browse(1);
				}else if(GamepadManager.Instance.LeftBumper()||GamepadManager.Instance.LeftToggle()){
				Browse(-1);
				}
			break;
			case CarSkill.vehicle:
			if(GamepadManager.Instance.RightTrigger()||GamepadManager.Instance.RightToggle()){
			Browse(1);
			}else if(GamepadManager.Instance.LeftTrigger()||GamepadManager.Instance.LeftToggle()){
			Browse(-1);
			}
			break;
			}
		}
	}

	/// <summary>
	/// The index is range-checked against garageVehicles because the manager's index can exceed the
	/// built list.
	/// </summary>
	void Repaint(){ //update artificial vehicles with paint, once the current one is shown
		if(garageVehicles!=null&&UpgradeManager.Instance.getCurrentVehicleIndex()<garageVehicles.Length){
		carParts = garageVehicles [UpgradeManager.Instance.getCurrentVehicleIndex ()].gameObject.GetComponentsInChildren<Renderer>();
		myPaint = GameManager.Instance.getTexture (UpgradeManager.Instance.getCurrentVehiclePaint ());
			for(int i = 0; i < carParts.Length;i++){
			carParts[i].material.mainTexture = myPaint;
			}
		}
	}

	/// <summary>
	/// Paint browsing is delegated to the manager; vehicle browsing wraps current around the car
	/// count, e.g. with 5 cars, 4+1 gives 0 and 0-1 gives 4.
	/// </summary>
	public void Browse(int value){ //item type and browsing direction either forward (1) or backward (-1)
		switch(carSkill){
		case CarSkill.paint:
			SoundManager.Instance.MenuSelection();
			UpgradeManager.Instance.Paint (value);
		break;
		case CarSkill.vehicle:
			SoundManager.Instance.MenuSelection();
			HideAll ();
				current+=value;
					if(current<0)current = UpgradeManager.Instance.getCarCount()-1;
					else if(current>UpgradeManager.Instance.getCarCount()-1)current = 0;
			// Walks at most getCarCount steps in the browse direction from the wrapped index; if
			// no owned car is found, current keeps the plain wrapped value.
			if(purchasedCarsOnly){ //only lets find owned cars
				bool found = false;
				int cur = 0;
				cur = current;
				if(value>0){ //forward
					for(int i = 0; i < UpgradeManager.Instance.getCarCount();i++){
						if(UpgradeManager.Instance.getVehiclePurchaseStatus(cur)){
							found=true;
							break;
						}
						cur++;
						if(cur<0)cur = UpgradeManager.Instance.getCarCount()-1;
						else if(cur>UpgradeManager.Instance.getCarCount()-1)cur = 0;
					}
				}else if(value<0){ //backward
					for(int i = 0; i < UpgradeManager.Instance.getCarCount();i++){
						if(UpgradeManager.Instance.getVehiclePurchaseStatus(cur)){
							found=true;
							break;
						}
						cur--;
						if(cur<0)cur = UpgradeManager.Instance.getCarCount()-1;
						else if(cur>UpgradeManager.Instance.getCarCount()-1)cur = 0;
					}
				}
				if(found){
					current = cur;
				}
			}else{
				if(current<0)current = UpgradeManager.Instance.getCarCount()-1;
				else if(current>UpgradeManager.Instance.getCarCount()-1)current = 0;
			}
			UpdateVehicleVisuals();
			break;
		}
	}
	
	/// <summary>
	/// Stat upgrades need the stat below max and enough credit; a car needs to be unowned and
	/// affordable. Otherwise an error sound plays and no popup opens.
	/// </summary>
	public void Upgrade(int value){ //called by player input, open popup window for confirmation

		switch(carSkill){
				
		case CarSkill.speed:
			if(!UpgradeManager.Instance.isMaxed((int)carSkill)&&UpgradeManager.Instance.CreditOK(UpgradeManager.Instance.getSpeedPrice())){
				ShowPopup();
				}else{
				MyDebug.Log ("CANCEL: " + gameObject.name);
				SoundManager.Instance.MenuError();
				}
			break;
		
		case CarSkill.armor:
			if(!UpgradeManager.Instance.isMaxed((int)carSkill)&&UpgradeManager.Instance.CreditOK(UpgradeManager.Instance.getArmorPrice())){
				ShowPopup();
			}else{
				MyDebug.Log ("CANCEL: " + gameObject.name);
				SoundManager.Instance.MenuError();
			}
			break;
		
		case CarSkill.firepower:
			if(!UpgradeManager.Instance.isMaxed((int)carSkill)&&UpgradeManager.Instance.CreditOK(UpgradeManager.Instance.getFirepowerPrice())){
				ShowPopup();
				}else{
					MyDebug.Log ("CANCEL: " + gameObject.name);
					SoundManager.Instance.MenuError();
				}
			break;
		case CarSkill.paint:
			SoundManager.Instance.MenuSelection();
			UpgradeManager.Instance.Paint (value);
			break;
		case CarSkill.vehicle:
		if(!UpgradeManager.Instance.getCurrentVehiclePurchaseStatus()&&UpgradeManager.Instance.CreditOK(UpgradeManager.Instance.getCurrentVehiclePrice())){
				ShowPopupCar();
				}else{
					MyDebug.Log ("CANCEL: " + gameObject.name);
					SoundManager.Instance.MenuError();
				}
			break;
		}
		// Marks values changed after every attempt, including cancelled ones.
		UpgradeManager.Instance.ValuesChanged (true);
	}
		private void ShowPopup(){ //call popupwindow
		SoundManager.Instance.MenuQuestion();
		// Prepare must run before the popup shows, because the popup's YES acts on what was
		// prepared.
		UpgradeManager.Instance.Prepare ((int)carSkill); //Prepare upgrade so #upgradeYesButton know what to upgrade on YES
		if(popupGO){
		popupGO.SetActive(true);
		popupGO.GetComponent<Popup>().Sender(this.gameObject);
		}else{
		Debug.Log ("POPUP WINDOW MISSING");
		}
	}

	private void ShowPopupCar(){
		SoundManager.Instance.MenuQuestion();
		UpgradeManager.Instance.PrepareCarPurchase (UpgradeManager.Instance.getCVIndex ());
		if(popupGO){
			popupGO.SetActive(true);
			popupGO.GetComponent<Popup>().Sender(this.gameObject);
		}else{
			Debug.Log ("POPUP WINDOW MISSING");
		}
	}

	/// <summary>
	/// Runs every frame and rebuilds the price string from "$" each time so it never accumulates.
	/// </summary>
	private void UpdateButton(){ //custom item meter stuff
	currentPrice = "$";
	currentMax = 5;
	
	switch(carSkill){
	case CarSkill.speed:
			currentMax = UpgradeManager.Instance.getCurrentMaxSpeed ();
			currentLevel = UpgradeManager.Instance.getCVSpeed ();
			currentPrice+= UpgradeManager.Instance.getSpeedPrice();
			AsciiMeter();
		break;
	case CarSkill.handling:
		break;
	case CarSkill.armor:
			currentMax = UpgradeManager.Instance.getCurrentMaxArmor();
			currentLevel = UpgradeManager.Instance.getCVArmor ();
			currentPrice+= UpgradeManager.Instance.getArmorPrice();
			AsciiMeter();
		break;
	case CarSkill.firepower:
			currentMax = UpgradeManager.Instance.getCurrentMaxFirepower();
			currentLevel = UpgradeManager.Instance.getCVFirepower();
			currentPrice+= UpgradeManager.Instance.getFirepowerPrice();
			AsciiMeter();
		break;
	case CarSkill.paint:
			currentMax = GameManager.Instance.getTextureCount();
			currentLevel = UpgradeManager.Instance.getCurrentVehiclePaint();
			NumberMeter(GameManager.Instance.getTextureCount());
		break;
	case CarSkill.vehicle:
		currentMax = UpgradeManager.Instance.getCarCount();
		currentLevel = current;
		currentPrice+= UpgradeManager.Instance.getCurrentVehiclePrice();
		NameMeter();
		// Vehicle buttons also refresh the showroom every frame, re-hiding and re-showing the
		// current car.
		UpdateVehicleVisuals();
		break;
	}
	}

	private void AsciiMeter(){ //old function for item meter, keeping or away during dev time
		string numberStart ="<color=#FFFFFFFF>";
		// A maxed stat shows "MAX" in place of its price.
		if(currentLevel==currentMax){
			currentPrice = "MAX";
			numberStart="<color=#4BA32DFF>";
		}
		// The foreground shows one symbol per owned level; the grey background row shows
		// currentMax symbols behind it as the empty slots.
		teksti.text = ToTitleCase(myType)
						+ "\t" + myAscii ("X",currentLevel)
						+ "\t" + currentPrice; 
		if(tekstiBG)tekstiBG.text = "<color=#222222FF>"+ToTitleCase(myType)
			+ "\t" + myAscii ("X",currentMax) +"</color>";
	}

	private void NumberMeter(int currMax){ //old function for item meter, keeping or away during dev time
		// Paint level is zero-based, so it shows one higher; level 0 of 8 textures reads "1/8".
		int currValue = currentLevel+1;
		teksti.text = ToTitleCase(myType)
				+ "\t" + currValue  +"/"+ currMax
				+ "\t"+"FREE"; 
		if(tekstiBG)tekstiBG.text = string.Empty;
	}
	private void NameMeter(){
		int currValue = currentLevel+1;
		teksti.text = ToTitleCase(myType)
				+ "\t" + UpgradeManager.Instance.getCarName(current)
				+ "\t"; 
		if(tekstiBG)tekstiBG.text = string.Empty;
	}

	/// <summary>
	/// merkki is ignored; each repeat is the character for asciiCode.
	/// </summary>
	private string myAscii(string merkki, int maara){ //old function for item meter, keeping or away during dev time
	string text = string.Empty;
	for(int i = 0; i<maara; i++){
		text+=convertIt(asciiCode);
		}
	return text;
	}
	
	/// <summary>
	/// Indexes the first character before checking the length, so an empty string throws.
	/// </summary>
	private string ToTitleCase(string stringToConvert){ //old function for item meter, keeping or away during dev time
	string first = stringToConvert[0].ToString();
	return stringToConvert.Length > 0 ? first.ToUpper() + stringToConvert.Substring(1) : stringToConvert;
	}

	private string convertIt(int a) { //old function for item meter, keeping or away during dev time
		string s = string.Empty;
		s += System.Convert.ToChar(a);
		return s;
	}

	private void UpdateVehicleVisuals(){
		HideAll ();
		UpgradeManager.Instance.CurrentVehicle (current);
		UnhideCurrent ();
		Repaint ();
	}

	/// <summary>
	/// In multiplePlaces mode all cars stay shown and only the camera target moves.
	/// </summary>
	private void HideAll(){
		if(multiplePlaces)return;
		foreach(GameObject g in garageVehicles)g.SetActive(false);
	}
	private void UnhideCurrent(){
		garageVehicles[UpgradeManager.Instance.getCurrentVehicleIndex()].SetActive(true);
		if(multiplePlaces&&camTarget){
			camTarget.position = garageVehicles[UpgradeManager.Instance.getCurrentVehicleIndex()].transform.position;
			camTarget.rotation = garageVehicles[UpgradeManager.Instance.getCurrentVehicleIndex()].transform.rotation;
		}
	}
}
