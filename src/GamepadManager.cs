/*
 * A singleton MonoBehaviour that gives the game one place to read player input. Each frame Update
 * caches InControl's active device, and every query method reads that cache, falling back to
 * Unity's keyboard input where a method offers one. Direction queries count the left stick only
 * beyond a 0.75 dead zone, while the d-pad and arrow keys count as full presses. Button queries
 * come in two kinds: held state (such as Boost or Up) and presses that last one frame (WasPressed
 * or GetKeyDown). Gameplay-specific queries read the pad, with keyboard equivalents in separate KB
 * methods.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;
using UnityEngine.EventSystems;

public class GamepadManager : MonoBehaviour 
{
	// keep a copy of the device for use in other scripts with: GamepadManager.Instance.inputDevice
	public InputDevice inputDevice;
	bool playstation;
	bool xbox;
	bool keyboard;
	/// <summary>
	/// Stick dead zone shared by the direction methods. The comparisons are strict, so a stick at
	/// exactly 0.75 does not count.
	/// </summary>
	float treshold = 0.75f;

	/// <summary>
	/// Set by the first instance to run Awake. Later instances destroy their own GameObject, so
	/// callers should reach input through this field.
	/// </summary>
	public static GamepadManager Instance = null;

	private void Awake ()
	{
		if(Instance == null)
		{
			Instance = this;
		}
		else if(Instance != this)
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
	
	public void Update()
	{
		// Refreshed every frame. Before the first Update, inputDevice is null and only the
		// keyboard fallbacks can answer.
		inputDevice = InputManager.ActiveDevice;
	}

	public float Horizontal()
	{
		// A stick past the threshold gives its own value; an arrow key or the d-pad gives a full
		// step, and a stick at 0.5 returns 0.
		if (Left() || Right())
		{
			if (LeftStickX() != 0f) return LeftStickX();
			return Right() ? 1f : -1f;
		}
		else
		{
			return 0f;
		}
	}

	public float Vertical()
	{
		if (Up() || Down())
		{
			// The stick value is used only past the threshold. For example, LeftStickY 0.9 returns
			// 0.9, while d-pad up with the stick at 0.2 returns 1.
			if (inputDevice != null && Mathf.Abs(inputDevice.LeftStickY) > treshold) return inputDevice.LeftStickY;
			return Up() ? 1f : -1f;
		}
		else
		{
			return 0f;
		}
	}
		
	public float HorizontalRightStick()
	{
		if (inputDevice != null)
		{
			// This is raw, with no dead zone applied, unlike the left-stick queries.
			return inputDevice.RightStickX;
		}
		return 0f;
	}

	public float VerticalRightStick()
	{
		if (inputDevice != null)
		{
			return inputDevice.RightStickY;		
		}
		return 0f;
	}

	public bool LeftTrigger()
	{
		// WasPressed is true only in the frame the trigger goes down. Q is the keyboard
		// equivalent, and it is also the key KBNudge uses.
		if (inputDevice != null && inputDevice.LeftTrigger.WasPressed) {
			return true;
		} else if (Input.GetKeyDown (KeyCode.Q)) {
			return true;
		} else {
			return false;
		}
	}
	public bool RightTrigger()
	{
		// E is also read by KBCompass and KBCompassToggle, so one press of E can satisfy all
		// three.
		if (inputDevice != null && inputDevice.RightTrigger.WasPressed) {
			return true;
		} else if (Input.GetKeyDown (KeyCode.E)) {
			return true;
		} else {
			return false;
		}
	}
	public bool Up()
	{
		if (inputDevice != null)
		{
			// This is held state, true every frame the stick is past the threshold or the d-pad is
			// down, so it suits continuous movement rather than menu stepping.
			if (inputDevice.LeftStickY > treshold || inputDevice.DPadUp) {
				return true;
			}
		}
		if (Input.GetKey (KeyCode.UpArrow)) {
			return true;
		}
		return false;
		
	}
	public bool Down()
	{
		if (inputDevice != null)
		{
			if (inputDevice.LeftStickY < -treshold || inputDevice.DPadDown) {
				return true;
			}
		}
		if (Input.GetKey (KeyCode.DownArrow)) {
			return true;
		}
		return false;
	}
	public bool Left()
	{
		if (inputDevice != null)
		{
			if (inputDevice.LeftStickX < -treshold || inputDevice.DPadLeft) {
				return true;
			}
		}
		if (Input.GetKey (KeyCode.LeftArrow)) {
			return true;
		}
		return false;
	}
	public bool Right()
	{
		if (inputDevice != null)
		{
			if (inputDevice.LeftStickX > treshold || inputDevice.DPadRight) {
				return true;
			}
		}
		if (Input.GetKey (KeyCode.RightArrow)) {
			return true;
		}
		return false;
	}
	public bool LeftToggle()
	{
		// This is the one-frame version of Left, so each press moves a selection by exactly one
		// step.
		if (inputDevice != null && inputDevice.DPadLeft.WasPressed) {
			return true;
		} else if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			return true;
		} else {
			return false;
		}
	}
	public bool RightToggle()
	{
		if (inputDevice != null && inputDevice.DPadRight.WasPressed) {
			return true;
		} else if (Input.GetKeyDown (KeyCode.RightArrow)) {
			return true;
		} else {
			return false;
		}
	}
	public float LeftStickX()
	{
		if (inputDevice != null)
		{
			// Values inside ±0.75 become 0. For example, -0.8 returns -0.8 and 0.6 returns 0.
			if (inputDevice.LeftStickX > treshold || inputDevice.LeftStickX < -treshold) {
				return inputDevice.LeftStickX;
			}
		}
		return 0f;
	}
	public bool Confirm()
	{
		// Space, Return and the Submit button are all accepted, so the same press can also answer
		// Action1 in that frame.
		if (inputDevice != null && inputDevice.Action1.WasPressed) {
			return true;
		} else if(Input.GetKeyDown (KeyCode.Space)) {
			return true;
		} else if (Input.GetKeyDown (KeyCode.Return)) {
			return true;
		} else if (Input.GetButtonDown ("Submit")) {
			return true;
		}
		return false;
	}
	public bool Cancel()
	{
		// Escape is accepted here, but Action2 itself has no keyboard fallback.
		if (inputDevice != null && inputDevice.Action2.WasPressed) {
			return true;
		} else if(Input.GetKeyDown (KeyCode.Escape)) {
			return true;
		} else {
			return false;
		}
	}
	public bool Action1()
	{
		// This takes the same inputs as Confirm.
		if (inputDevice != null && inputDevice.Action1.WasPressed) {
			return true;
		} else if(Input.GetKeyDown (KeyCode.Space)) {
			return true;
		} else if (Input.GetKeyDown (KeyCode.Return)) {
			return true;
		} else if (Input.GetButtonDown ("Submit")) {
			return true;
		}
		return false;
	}
	public bool Action2()
	{
		if (inputDevice != null && inputDevice.Action2.WasPressed) {
			return true;
		} else {
			return false;
		}
	}
	public bool Action3Pressed()
	{
		if (inputDevice != null && inputDevice.Action3) {
			return true;
		} else {
			return false;
		}
	}
	public bool Action3()
	{
		if (inputDevice != null && inputDevice.Action3.WasPressed) {
			return true;
		} else {
			return false;
		}
	}

	public bool LeftBumperIsPressed()
	{
		if (inputDevice != null && inputDevice.LeftBumper) {
			return true;
		} else {
			return false;
		}
	}

	public bool RightBumperIsPressed()
	{
		if (inputDevice != null && inputDevice.RightBumper) {
			return true;
		} else {
			return false;
		}
	}

	public bool LeftBumper()
	{
		if (inputDevice != null && inputDevice.LeftBumper.WasPressed) {
			return true;
		} else {
			return false;
		}
	}

	public bool RightBumper()
	{
		if (inputDevice != null && inputDevice.RightBumper.WasPressed) {
			return true;
		} else {
			return false;
		}
	}
	public bool Action4Pressed()
	{
		if (inputDevice != null && inputDevice.Action4) {
			return true;
		} else {
			return false;
		}
	}
	public bool Action4()
	{
		if (inputDevice != null && inputDevice.Action4.WasPressed) {
			return true;
		} else {
			return false;
		}
	}
	public bool AnyButton()
	{
		// With no device this returns false even if Space or Return was just pressed, although
		// Action1 would otherwise accept those keys.
		if (inputDevice == null) {
			return false;
		}
		if (Action1 () || Action2 () || Action3 () || Action4 ()) {
			return true;
		}
		return false;
	}
	public bool StartButton()
	{
		if (inputDevice != null && inputDevice.MenuWasPressed) {
			return true;
		} else {
			return false;
		}
	}
	public bool Boost()
	{
		// This is held state, true on every frame the button is down, not just the frame of the
		// press.
		if (inputDevice != null && inputDevice.Action1) {
			return true;
		} else {
			return false;
		}
	}
	public bool Nudge()
	{
		if (inputDevice != null && inputDevice.Action4.WasPressed) {
			return true;
		} else {
			return false;
		}
	}

	public bool Handbrake()
	{
		// Unlike Action3, this stays true while the button is held.
		if (inputDevice != null && inputDevice.Action3) {
			return true;
		} else {
			return false;
		}
	}

	public bool Compass()
	{
		if (inputDevice != null && inputDevice.Action2) {
			return true;
		} else {
			return false;
		}
	}

	public bool CompassToggle()
	{
		if (inputDevice != null && inputDevice.Action2.WasPressed) {
			return true;
		} else {
			return false;
		}
	}

	public bool KBAccel()
	{
		// The KB methods below read held keys. The exception is KBCompassToggle, which uses
		// GetKeyDown to fire once per press.
		if (Input.GetKey(KeyCode.W)) {
			return true;
		} else {
			return false;
		}
	}

	public bool KBBrake()
	{
		if (Input.GetKey(KeyCode.S)) {
			return true;
		} else {
			return false;
		}
	}

	public bool KBSteerRight()
	{
		if (Input.GetKey(KeyCode.D)) {
			return true;
		} else {
			return false;
		}
	}

	public bool KBSteerLeft()
	{
		if (Input.GetKey(KeyCode.A)) {
			return true;
		} else {
			return false;
		}
	}

	public bool KBHandbrake()
	{
		// Space is also a Confirm and Action1 key, so it can trigger the handbrake and a confirm
		// together.
		if (Input.GetKey(KeyCode.Space)) {
			return true;
		} else {
			return false;
		}
	}

	public bool KBBoost()
	{
		if (Input.GetKey(KeyCode.LeftShift)) {
			return true;
		} else {
			return false;
		}
	}

	public bool KBCompass()
	{
		if (Input.GetKey(KeyCode.E)) {
			return true;
		} else {
			return false;
		}
	}

	public bool KBCompassToggle()
	{
		if (Input.GetKeyDown(KeyCode.E)) {
			return true;
		} else {
			return false;
		}
	}

	public bool KBNudge()
	{
		if (Input.GetKey(KeyCode.Q)) {
			return true;
		} else {
			return false;
		}
	}


	public string CtrlDependentButtonName(int buttonIndex) {
		// This label is kept when there is no device or buttonIndex is 4 or more.
		string buttonName = "BUTTON";
		string[] actionsArray = {
			"ACTION1", "ACTION2", "ACTION3", "ACTION4"
		};
		// Each array is indexed 0 to 3 in Action1 to Action4 order, and some entries carry Unity
		// rich-text color tags.
		string[] psArray = {
			"<color=#0033FFFF>(X)</color>", "<color=#FF3300FF>(O)</color>", "(SQUARE)", "(TRIANGLE)"
		};
		string[] x360Array = {
			"<color=#00FF00FF>(A)</color>", "<color=#FF3300FF>(B)</color>", "<color=#FF3300FF>(X)</color>", "<color=#FF9900FF>(Y)</color>"
		};
		string[] kbArray = {
			"<color=#00FF00FF>ENTER</color>", "<color=#FF3300FF>ESC</color>", "SPACE", "[E]",
		};
		// The first matching name wins, and Contains is case-sensitive. For example, a device
		// named with "XBox" and index 1 gets the B entry, and an unmatched name falls back to the
		// ACTION labels.
		if(inputDevice != null && buttonIndex < 4) {
			if(inputDevice.Name.Contains("PlayStation")) {
				buttonName = psArray[buttonIndex];
			} else if (inputDevice.Name.Contains("XBox")) {
				buttonName = x360Array[buttonIndex];
			} else if (inputDevice.Name.Contains("None")) {
				buttonName = kbArray[buttonIndex];
			} else {
				buttonName = actionsArray[buttonIndex];
			}
		}
		return buttonName;
	}
}
