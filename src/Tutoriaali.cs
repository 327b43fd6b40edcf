/*
 * Runs an in-game tutorial: each phase shows a title and an instruction on text meshes while the
 * game runs in slow motion, then clears them after a short countdown. NextPhase advances the phase
 * and SetPhase shows one-off custom text, and both pause. While paused, Update holds the slow time
 * scale, picks text for the detected controller and ends the pause once textEndTime passes.
 * Pausing also changes the time scale shared with GameManager and retunes SoundManager.
 */
using UnityEngine;
using System.Collections;
using InControl;

public class Tutoriaali : MonoBehaviour {
	
	public static Tutoriaali Instance = null;
	
	private InputDevice inputDevice;
	
	public GameObject nappi;
	public TextMesh napinTeksti;
	
	public Renderer bg;
	
	public TextMesh maintitle;
	public TextMesh subtitle;

	private bool isPaused = false;
	/// <summary>
	/// Index into all four text arrays, kept within 0..9 by NextPhase.
	/// </summary>
	private int currentPhase = 0;

	/// <summary>
	/// Length of each pause in scaled seconds, so at the slow time scale it lasts longer in real
	/// time.
	/// </summary>
	private float textDelay = 1.2f;
	/// <summary>
	/// Starts far ahead so nothing is cleared or unpaused before the first pause sets a real end
	/// time.
	/// </summary>
	private float textEndTime = 999f;

	private string currentBigText = string.Empty;
	private string currentSmallText = string.Empty;

	private bool playstation = false;
	private bool xbox = false;
	private bool keyboard = false;

	IEnumerator coroutine;
	
	/// <summary>
	/// Titles by phase; the empty first and last entries make phase 0 and the end phase show
	/// nothing, and indexes 7 and 8 drive the escape hint.
	/// </summary>
	private string[] otsikkoTekstit = new string[10]{
		string.Empty,
		"MOVING AROUND: BASICS",
		"MOVING AROUND: ADVANCED",
		"FIND A ROBBERY",
		"TRANSPORT ROBBERS TO THEIR GOAL",
		"HEIST FINISHED!",
		"TRANSPORT ROBBERS TO THEIR GOAL",
		"MULTIPLIER INCREASED!",
		"ESCAPE THE AREA",
		string.Empty};
	
	/// <summary>
	/// Instructions for devices matching no named type, aligned index for index with the titles, as
	/// are the three arrays below.
	/// </summary>
	private string[] ohjeTekstit = new string[10]{
		string.Empty,
		"Drive your car with gamepad TRIGGERS and LEFT STICK",
		"Use TURBO by pressing [ACTION1] \nand HANDBRAKE by pressing [ACTION3]",
		"Red arrow points to nearest robbery target.",
		"Green arrow points to the exit point.\nWatch out for cops!",
		"For each succesful heist your bonus gets multiplied.\nKeep going to increase the multiplier.",
		"This is your 2nd heist in-a-row, \nso the reward will be higher.",
		"You finished another heist and got the bonus multiplier pumped to 2X.",
		"You can escape by discovering an exit route.\nIf you get busted, you lose 50% of money.",
		string.Empty
	};
	
	private string[] ohjeTekstitPLAYSTATION = new string[10]{
		string.Empty,
		"Drive your car with gamepad TRIGGERS and LEFT STICK",
		"Use TURBO by pressing CROSS \nand HANDBRAKE by pressing SQUARE",
		"Red arrow points to nearest robbery target.",
		"Green arrow points to the exit point.\nWatch out for cops!",
		"For each succesful heist your bonus gets multiplied.\nKeep going to increase the multiplier.",
		"This is your 2nd heist in-a-row, \nso the reward will be higher.",
		"You finished another heist and got the bonus multiplier pumped to 2X.",
		"You can escape by discovering an exit route.\nIf you get busted, you lose 50% of money.",
		string.Empty
	};

	private string[] ohjeTekstitXBOX = new string[10]{
		string.Empty,
		"Drive your car with gamepad TRIGGERS and LEFT STICK",
		"Use TURBO by pressing GREEN (A) \nand HANDBRAKE by pressing BLUE (X)",
		"Red arrow points to nearest robbery target.",
		"Green arrow points to the exit point.\nWatch out for cops!",
		"For each succesful heist your bonus gets multiplied.\nKeep going to increase the multiplier.",
		"This is your 2nd heist in-a-row, \nso the reward will be higher.",
		"You finished another heist and got the bonus multiplier pumped to 2X.",
		"You can escape by discovering an exit route.\nIf you get busted, you lose 50% of money.",
		string.Empty
	};

	private string[] ohjeTekstitKB = new string[10]{
		string.Empty,
		"Drive your car with keys: [W], [S], [A], [D]",
		"Use TURBO by pressing [LEFT SHIFT] \nand HANDBRAKE by pressing [SPACEBAR]",
		"Red arrow points to nearest robbery target.",
		"Green arrow points to the exit point.\nWatch out for cops!",
		"For each succesful heist your bonus gets multiplied.\nKeep going to increase the multiplier.",
		"This is your 2nd heist in-a-row, \nso the reward will be higher.",
		"You finished another heist and got the bonus multiplier pumped to 2X.",
		"You can escape by discovering an exit route.\nIf you get busted, you lose 50% of money.",
		string.Empty
	};

	/// <summary>
	/// Time scale held during a pause, and also the divisor for the countdown.
	/// </summary>
	private float bulletTimeSpeed = .17f;

	/// <summary>
	/// While true, Update stops overwriting the text, so SetPhase's custom text stays up.
	/// </summary>
	private bool manual = false;
	private bool manualPhaseDone = false;

	public bool getPauseStatus(){ return isPaused; }
	
	public void Awake(){
		if (Instance == null) {
			
			Instance = this;
			
			Instance.Start();
			
		} else if (Instance != this) {
			Destroy (gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
		
		if(maintitle == null){
			maintitle = GetComponent<TextMesh>();
		}

		if (bg) {
			bg.enabled = false;
		}

		InvokeRepeating ("OhjainTarkistus", 0f, 1f);
	}

	/// <summary>
	/// Sets the device flags from substrings of the device name; a name containing None gets the
	/// keyboard text.
	/// </summary>
	void OhjainTarkistus(){

		inputDevice = InputManager.ActiveDevice;
		string nimi = inputDevice.Name;

		if(nimi.Contains("XBox")){
			playstation = false;
			xbox = true;
			keyboard = false;
		}else if (nimi.Contains("PlayStation")){
			playstation = true;
			xbox = false;
			keyboard = false;
		}else if(nimi.Contains("None")){
			playstation = false;
			xbox = false;
			keyboard = true;
		}else{
			playstation = false;
			xbox = false;
			keyboard = false;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Pause sets the scale to 0, but this raises it to the slow value each frame so Time.time
		// keeps advancing and the countdown can finish.
		if(isPaused){
			Time.timeScale = bulletTimeSpeed;

		}

		if(!manual){
			// Shows the text chosen on the previous frame; the choice made below appears on the
			// next frame.
			Otsake (currentBigText);
			Ohje (currentSmallText);

			currentBigText = otsikkoTekstit [currentPhase];

			//playstation, xbox, keyboard erottelua ohjeteksteihin..
			if(playstation){
				currentSmallText = ohjeTekstitPLAYSTATION [currentPhase];
			}else if(xbox){
				currentSmallText = ohjeTekstitXBOX[currentPhase];
			}else if(keyboard){
				currentSmallText = ohjeTekstitKB[currentPhase];
			}else{
				currentSmallText = ohjeTekstit[currentPhase];
			}
		}

		

		if(Time.time < textEndTime){
			// Remaining scaled time divided by the slow scale gives about the real seconds left:
			// 1.2 / 0.17 is 7.06, shown as 8.
			int bulletTime = (int)Mathf.Ceil((textEndTime - Time.time)/bulletTimeSpeed);
			if (napinTeksti != null) {
				napinTeksti.text = "Continue..." + bulletTime;
			}

			//finally hide text on screen when time is up..
		}else{
			// Time is up: end the pause and clear both texts, which also hides the background.
			if(isPaused){
				Pause(false);
			}

			Otsake (string.Empty);
			Ohje (string.Empty);


		}
	}
	

	
	public void Pause(){
		
		isPaused=!isPaused;
		
		Time.timeScale = isPaused ? 0 : GameManager.Instance.getRegularTimeScale();
		
		if(isPaused){
			
			textEndTime = Time.time + textDelay;
			
			Debug.Log("Tutorial paused.");
			if(SoundManager.Instance != null){
				// A pitch below 1 makes SoundManager silence the effect channels; a pitch of 1
				// restores them.
				SoundManager.Instance.PitchAll(.8f);
				SoundManager.Instance.SlowMo();
			}
			
			nappi.SetActive(true);
		}else{
			
			Debug.Log("Tutorial Unpaused.");
			if(SoundManager.Instance != null){
				SoundManager.Instance.PitchAll(1f);
			}
			nappi.SetActive(false);


		}
	}

	/// <summary>
	/// Same as the toggle, but unpausing also hands the text back to the phase arrays and may
	/// schedule the escape hint.
	/// </summary>
	public void Pause(bool suunta){
		
		isPaused= suunta;
		
		Time.timeScale = isPaused ? 0 : GameManager.Instance.getRegularTimeScale();
		
		if(isPaused){
			
			textEndTime = Time.time + textDelay;
			
			Debug.Log("Tutorial paused.");
			if(SoundManager.Instance != null){
				SoundManager.Instance.PitchAll(.8f);
				SoundManager.Instance.SlowMo();
			}
			
			nappi.SetActive(true);
		}else{
			
			Debug.Log("Tutorial Unpaused.");
			if(SoundManager.Instance != null){
				SoundManager.Instance.PitchAll(1f);
			}

			manual = false;
			nappi.SetActive(false);

			//Hint escape extra check..
			if(currentPhase == otsikkoTekstit.Length -3){
				coroutine = HintEscape(3f);
				StartCoroutine(coroutine);
			}
		}
	}

	IEnumerator HintEscape(float waitTime){
		yield return new WaitForSeconds(waitTime);
		
		currentPhase = otsikkoTekstit.Length-2;
		Otsake (otsikkoTekstit[currentPhase]);
		// Generic instruction here; Update replaces it with the device-specific one on later
		// frames unless manual is set.
		Ohje (ohjeTekstit[currentPhase]);
		Pause(true);
	}
	
	/// <summary>
	/// Shows a one-off custom title and text without changing currentPhase; repeat calls are
	/// ignored.
	/// </summary>
	public void SetPhase(string otsake, string ohje){

		if(manualPhaseDone){ return; }
		manualPhaseDone = true;

		manual = true;

		Otsake (otsake);
		Ohje (ohje);
		Pause(true);
	}

	public void NextPhase(){
		currentPhase ++;
		// Clamps at the last phase, whose texts are empty.
		if(currentPhase >= otsikkoTekstit.Length){ currentPhase = otsikkoTekstit.Length-1;}
		Pause(true);
	}

	public void EndPhase(){
		currentPhase = otsikkoTekstit.Length-1;
	}
	
	void Otsake(string teksti){
		//set value..
		maintitle.text = teksti;
	}
	
	/// <summary>
	/// The background shows only while the instruction text is non-empty.
	/// </summary>
	void Ohje(string teksti){

		//set value..
		subtitle.text = teksti;

		//bg
		if (teksti.Length > 0) {
				bg.enabled = true;
		} else {
						bg.enabled = false;
				}
	}


	
}
