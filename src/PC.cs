/*
 * Drives the player's car each frame: at Start it applies upgrade levels to the car, hit points
 * and gun. In Update it reports health and damage flashes, then either steers toward a waypoint on
 * autopilot or reads gamepad, keyboard and mouse input into CarControl and GunControl. Input is
 * first gathered into the tmp fields and only copied to the car after Kontrolli returns. Hit point
 * changes are tracked frame to frame against prevHitpoints, and a crash is raised once when they
 * reach zero. The position is sent to GameManager once a second.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class PC : MonoBehaviour
{
	/// <summary>
	/// Instantiated once in Start; when null, mouse aiming still sets the aim flags but there is no
	/// crosshair object to place.
	/// </summary>
	public GameObject crosshairPrefab;
	GameObject crosshair;

	public bool autopilot;
	public CarControl carCtrl;
	public GunControl gunCtrl;
	public Hitpoints hp;
	public bool smoothSteer = true;
	/// <summary>
	/// Multiplies Time.deltaTime in the steering Lerp; at 60 fps a value of 8 gives a blend factor
	/// of about 0.13 per frame, so steering reaches most of the stick value within a fraction of a
	/// second.
	/// </summary>
	public float steerSensibility = 8.0f;
	InputDevice inputDevice;
	float tmpAccel;
	float tmpBrake;
	float tmpSteer;
	float tmpRightStickX;
	float tmpRightStickY;
	public bool maxGear;
	/// <summary>
	/// Set once when hit points reach zero so the crash is raised a single time.
	/// </summary>
	bool crashed;
	bool damaged;
	public Image damageImage;
	public GameObject kamera;
	/// <summary>
	/// Autopilot destination. Zero means unset: Start replaces it with the spawn position unless
	/// TargetAutopilot already supplied a point.
	/// </summary>
	Vector3 home = Vector3.zero;
	/// <summary>
	/// Hit points from the previous frame; it starts at 0, so the first frame never counts as
	/// damage.
	/// </summary>
	int prevHitpoints;
	/// <summary>
	/// Cap used by BonusHP, independent of the upgraded starting hit points set in LoadCar.
	/// </summary>
	int maxHP = 10;
	public float flashSpeed = 5.0f;
	public Color flashColour = new Color (1f, 0f, 0f, 0.1f);
	/// <summary>
	/// Seconds below velMag 3 allowed during a chase before helicopters are alerted.
	/// </summary>
	float maxStillTime = 10.0f;
	float currentStillTime = 0;
	/// <summary>
	/// Upward impulse for the nudge, which only fires when the car is almost stopped.
	/// </summary>
	float nudge = 7000;
	int bombCount = 10;


	/// <summary>
	/// Dead zone for triggers and right stick; smaller readings fall through to keyboard or mouse
	/// input.
	/// </summary>
	float gamepadTreshold = 0.15f;

	public void SetKamera(GameObject setcam)
	{
		kamera = setcam;
	}

	public void SetDamageImage(Image kuva)
	{
		damageImage = kuva;
	}

	void Start()
	{
		currentStillTime = 0;

		crashed = false;

		// Don't die from damage (in GameMode score ride GameOver only after timeup)
		hp.silentKill = true;

		// LoadCar must run before maxHitpoints is read so the health bar maximum includes the
		// armor upgrade.
		LoadCar();

		GameManager.Instance.maxHitpoints = hp.hp;
		if(home == Vector3.zero) home = transform.position;

		// Crosshair
		if(crosshairPrefab != null) {
			// Spawned far above the scene so it stays out of view until a mouse raycast places it.
			crosshair = Instantiate(crosshairPrefab, Vector3.up * 999, Quaternion.identity);
			crosshair.name = "crosshair_player_mouse";
		}
		gameObject.name = "PELAAJA";
		// Sends the position to GameManager every second, starting 1.5 s after Start.
		InvokeRepeating("ReportPos", 1.5f, 1.0f);

	}

	void ReportPos()
	{
		GameManager.Instance.TrackPlayer (transform.position);
	}

	/// <summary>
	/// Only sets the destination; InitiateAutopilot must also be called, or the player reach a
	/// safezone, for the car to head there.
	/// </summary>
	public void TargetAutopilot(Vector3 guideMeHere)
	{
		home = guideMeHere;
		Debug.Log ("player waypoint: " + home);
	}

	public void InitiateAutopilot()
	{
		// Nothing in this class sets the flag back to false.
		autopilot = true;
	}

	/// <summary>
	/// Derives car stats from upgrade levels. With speed level 2: boostPower 19, maxBoostTime 1.0
	/// s, boostRecoverSpeed 0.15. With armor level 2: hit points 5 and the hit threshold raised by
	/// 2.
	/// </summary>
	void LoadCar()
	{
		// Boost
		carCtrl.boostPower = 15 + (UpgradeManager.Instance.getCVSpeed() * 2);
		carCtrl.maxBoostTime = 0.5f + (UpgradeManager.Instance.getCVSpeed() * .25f);
		carCtrl.boostRecoverSpeed = UpgradeManager.Instance.getCVSpeed() * 0.075f;
		GameManager.Instance.boostMeterMax = carCtrl.maxBoostTime;

		// Armor
		hp.hp = 3 + UpgradeManager.Instance.getCVArmor();
		hp.minMagnitude = hp.minMagnitude + UpgradeManager.Instance.getCVArmor();

		// Guns
		gunCtrl.fireRate = 0.58f - ((float)UpgradeManager.Instance.getCVFirepower() / 12);
		// Worked values: firepower 0 gives 0.58, clamped to 0.50; level 3 gives 0.33; level 6
		// gives 0.08, the lower bound, and higher levels also clamp to 0.08.
		gunCtrl.fireRate = Mathf.Clamp(gunCtrl.fireRate, 0.08f, 0.50f);
		// tutorial
		if(Tutoriaali.Instance != null) {
			// Any tutorial instance overrides the upgrade result with a fixed 0.15.
			gunCtrl.fireRate = 0.15f;
		}
		gunCtrl.shootDistance += UpgradeManager.Instance.getCVFirepower() * 2;
		gunCtrl.magazine += UpgradeManager.Instance.getCVFirepower() * 2;
		gunCtrl.reloadTime -= UpgradeManager.Instance.getCVFirepower() / 5;
		// Copied after the magazine upgrade so the HUD ammo maximum matches it.
		GameManager.Instance.maxBullets = gunCtrl.magazine;
		MyDebug.Log("CAR LOADED. " +
			"BoostPow: " + carCtrl.boostPower + " BoostDur: " + carCtrl.maxBoostTime + " BoostRecoverySpeed: " + carCtrl.boostRecoverSpeed + " / " +
			"Hitpoints: " + hp.hp + " HitTreshold: " + hp.minMagnitude + " / " +
			"RateOfFire: " + gunCtrl.fireRate + " ShootDist: " + gunCtrl.shootDistance + " Magazine: " + gunCtrl.magazine + " ReloadTime: " + gunCtrl.reloadTime
		);
	}

	/// <summary>
	/// Counts continuous time below velMag 3 only during a cop chase without helicopters; any
	/// faster frame resets it. Past 10 s it alerts helicopters every frame until
	/// GameManager.helicopters becomes true.
	/// </summary>
	void PlayerStillCheck()
	{
		// Start timer only when cops chasing
		if(!GameManager.Instance.getChaseStatus() || GameManager.Instance.helicopters) return;

		if(carCtrl.velMag < 3) currentStillTime += Time.deltaTime;
		else currentStillTime = 0.0f;

		if(currentStillTime > maxStillTime) {
			// If not moving for x seconds -> heli. Note in GM heli throw dynamite only.
			Debug.Log ("player too long time still. alerting helicopter.");
			GameManager.Instance.AlertHelicopters();
		}
	}

	void Update()
	{
		// Runs before the game-over return, so the health bar, damage flash and crash check keep
		// updating after the game ends.
		PlayerDamage ();

		// On safezone, go to base.
		if(GameManager.Instance.playerOnSafezone) InitiateAutopilot();

		// No control after Game Over
		if(GameManager.Instance.gameOver) return;
		// Autopilot replaces player input: LookAt turns the car body straight at home, steering
		// and brake are zeroed, and throttle eases toward half.
		if(autopilot) {
			carCtrl.handbrake = false;
			carCtrl.steerAmplifier = true;
			carCtrl.boost = false;
			transform.LookAt(home);
			carCtrl.tmpSteer = 0;
			carCtrl.brake = 0;
			// Lerp by Time.deltaTime moves accel about 1/60 of the remaining gap per frame at 60
			// fps, so from 0 it takes a few seconds to get near 0.5.
			carCtrl.accel = Mathf.Lerp (carCtrl.accel, 0.5f, Time.deltaTime);

			// No aim
			gunCtrl.aimX = 0.0f;
			gunCtrl.aimY = 0.0f;

			return;
		}
		else
			PlayerStillCheck ();

			// Smooth
			if(smoothSteer)
				tmpSteer = Mathf.Lerp (tmpSteer, Input.GetAxis ("Horizontal"), Time.deltaTime * steerSensibility);
			else
				tmpSteer = Input.GetAxis ("Horizontal");

			// Steering is written before Kontrolli and accel and brake after it. While Kontrolli
			// runs, carCtrl.accel therefore still holds the previous frame's throttle, and the
			// boost check reads that value.
			carCtrl.tmpSteer = tmpSteer;
			Kontrolli ();
			carCtrl.accel = tmpAccel;
			carCtrl.brake = tmpBrake;
		
	}

	/// <summary>
	/// damaged is set only when hit points fell since the previous frame and is cleared right after
	/// use. Each loss gives one frame of ColorDamage plus a camera shake; every other frame calls
	/// ClearDamage.
	/// </summary>
	void PlayerDamage()
	{
		// Bar fill
		GameManager.Instance.PlayerHealth (hp.hp);

		// Screen flash
		if(hp.hp < prevHitpoints) damaged = true;
		if(damaged) {
			GameManager.Instance.ColorDamage();
			// Shake
			if (kamera) kamera.SendMessage("ShakeMe");
		} else {
			GameManager.Instance.ClearDamage();
		}
		damaged = false;

		// Update prevHP
		prevHitpoints = hp.hp;

		// GameOver
		if(hp.hp <= 0 && !crashed) {
			// crashed limits the crash to one BroadcastMessage to this object and its children and
			// one GameManager.CarCrash call.
			crashed = true;
			BroadcastMessage ("CarCrash");
			GameManager.Instance.CarCrash();

		}
	}

	/// <summary>
	/// Adds one hit point up to maxHP; a value already above maxHP is pulled down to it.
	/// </summary>
	void BonusHP()
	{
		if(hp.hp < maxHP) hp.hp++;
		else hp.hp = maxHP;
	}

	void Stop()
	{
		carCtrl.accel = 0.0f;
		carCtrl.brake = 0.0f;

		// No aim
		gunCtrl.aimX = 0.0f;
		gunCtrl.aimY = 0.0f;
	}

	/// <summary>
	/// Reads the active InControl device and the keyboard each frame into tmpAccel, tmpBrake,
	/// handbrake, boost and aim. A trigger past the dead zone wins over the keyboard key, which
	/// gives a full 1.0. The crosshair is hidden first and shown again only if the mouse path below
	/// aims.
	/// </summary>
	public void Kontrolli()
	{
		// Hide mouse crosshair on gamepad
		if(crosshair != null && crosshair.activeSelf)
			crosshair.SetActive(false);


			inputDevice = InputManager.ActiveDevice;

			// Throttle
			if (inputDevice.RightTrigger > gamepadTreshold)
				tmpAccel = inputDevice.RightTrigger;
			else if(GamepadManager.Instance.KBAccel())
				tmpAccel = 1.0f;
			else 
				tmpAccel = 0.0f;

			if (inputDevice.LeftTrigger > gamepadTreshold)
				tmpBrake = inputDevice.LeftTrigger;
			else if(GamepadManager.Instance.KBBrake())
				tmpBrake = 1.0f;
			else 
				tmpBrake = 0.0f;

			// Handbrake - xbox A, DS square ,Z
			if(GamepadManager.Instance.Handbrake() || GamepadManager.Instance.KBHandbrake()) carCtrl.handbrake = true;
			else carCtrl.handbrake = false;

			// Boost - xbox A, DS square
			if((GamepadManager.Instance.KBBoost() || inputDevice.Action1 || inputDevice.RightBumper) && carCtrl.accel > 0.1f) carCtrl.boost = true;
			else carCtrl.boost = false;

			// Nudge - xbox B, DS X, N
			if(GamepadManager.Instance.Nudge() || GamepadManager.Instance.KBNudge())
			{

				// The nudge works only at velMag 2 or less. Above that the method returns here and
				// skips the aim and mouse updates below for this frame.
				if(carCtrl.velMag > 2) return;
				carCtrl.Unground();
				// Impulse of 7000 along the car's up axis, plus a random yaw torque of up to 1550
				// either way.
				carCtrl.rb.AddForce(transform.up * nudge, ForceMode.Impulse);
				carCtrl.rb.AddTorque(transform.up * Random.Range(-1550,1550), ForceMode.Impulse);

			}

			// Turret - Right stick
			tmpRightStickX = inputDevice.RightStickX;
			tmpRightStickY = inputDevice.RightStickY;
			// Also group targeting under existing shooting.cs
			gunCtrl.aimX = tmpRightStickX;
			// Stick values go straight to the gun. A stick past the dead zone on either axis ends
			// the method, so mouse aiming cannot overwrite them.
			gunCtrl.aimY = tmpRightStickY;

			// Gamepad selected.. skip mkb
			if(Mathf.Abs(tmpRightStickX) > gamepadTreshold || Mathf.Abs(tmpRightStickY) > gamepadTreshold) return;





			// Keep active mouse targeting
			if (Input.GetMouseButton(0)) {

				RaycastHit hit;
				// Raycasts from the main camera through the cursor. The crosshair sits one unit
				// above the hit point, and CrosshairVisibility turns that point into an aim
				// offset.
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit)) {
					if(crosshair != null)
						crosshair.transform.position = hit.point + Vector3.up;
					// Aim 
					CrosshairVisibility (true);

				}
				else {// Out of range
					CrosshairVisibility (false);
				}
			}
			else {
				CrosshairVisibility (false);
			}

	}

	/// <summary>
	/// Gamepad-only variant of Kontrolli: raw trigger values with no dead zone, boost from
	/// GamepadManager.Boost, and a nudge torque range of 1500.
	/// </summary>
	public void GamepadControl()
	{
		// Hide mouse crosshair on gamepad
		if(crosshair != null && crosshair.activeSelf)
			crosshair.SetActive(false);


		// Gamepad
		inputDevice = InputManager.ActiveDevice;

		// Throttle
		tmpAccel = inputDevice.RightTrigger;
		tmpBrake = inputDevice.LeftTrigger;

		// Turret - Right stick
		tmpRightStickX = inputDevice.RightStickX;
		tmpRightStickY = inputDevice.RightStickY;

		// Handbrake - xbox A, DS square, Z
		if(GamepadManager.Instance.Handbrake())
			carCtrl.handbrake = true;
		else
			carCtrl.handbrake = false;

		// Boost - xbox A, DS square
		if(GamepadManager.Instance.Boost() && carCtrl.accel > 0.1)
			carCtrl.boost = true;
		else
			carCtrl.boost = false;

		// Nudge - xbox B, DS X, N
		if(GamepadManager.Instance.Nudge())
		{
			if(carCtrl.velMag > 2) return;
			carCtrl.Unground();
			carCtrl.rb.AddForce(transform.up * nudge, ForceMode.Impulse);
			carCtrl.rb.AddTorque(transform.up * Random.Range(-1500,1500), ForceMode.Impulse);
		}

		// Also group targeting under existing shooting.cs
		gunCtrl.aimX = tmpRightStickX;
		gunCtrl.aimY = tmpRightStickY;
	}

	/// <summary>
	/// Keyboard and mouse variant: keys give 0 or 1, boost does not depend on throttle, and the
	/// left mouse button aims through CrosshairVisibility.
	/// </summary>
	public void KeyboardControl()
	{
		// Throttle
		if(GamepadManager.Instance.KBAccel())
			tmpAccel = 1.0f;
		else 
			tmpAccel = 0.0f;

		if(GamepadManager.Instance.KBBrake())
			tmpBrake = 1.0f;
		else 
			tmpBrake = 0.0f;

		// Handbrake
		if(GamepadManager.Instance.KBHandbrake())
			carCtrl.handbrake = true;
		else
			carCtrl.handbrake = false;

		// Boost
		if(GamepadManager.Instance.KBBoost())
			carCtrl.boost = true;
		else
			carCtrl.boost = false;

		// Turret - Right stick / Mouse
		if(Input.GetMouseButton(0))
		{
			Debug.Log ("shooting ray mouse coord");

			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit)) {
				// Crosshair ~ headroom
				if(crosshair != null)
					crosshair.transform.position = hit.point + Vector3.up;

				// Aim 
				CrosshairVisibility (true);

			}
			else {// Out of range
				CrosshairVisibility (false);
			}
		}
		else {
			CrosshairVisibility (false);
		}

	}

	/// <summary>
	/// aimX and aimY are set to 1 or 0 as an on/off aim signal, not as stick values. When on,
	/// relativePos is the unnormalized offset from the car to the crosshair.
	/// </summary>
	void CrosshairVisibility(bool status)
	{
		if(crosshair != null) crosshair.SetActive (status);

		if(status) {
			gunCtrl.aimX = 1;
			gunCtrl.aimY = 1;

			// Without a crosshairPrefab there is no aim point, so the gun keeps its last direction.
			if(crosshair != null) {
				Vector3 relPosition = crosshair.transform.position - transform.position;
				gunCtrl.relativePos = relPosition;
			}
		}
		else {
			gunCtrl.aimX = 0;
			gunCtrl.aimY = 0;
		}
	}

	/// <summary>
	/// One touch steers toward the touched half of the screen at full throttle. Two or more touches
	/// brake with no throttle and no steering, and no touch drives straight at full throttle. Only
	/// steering, handbrake and boost are written to carCtrl here.
	/// </summary>
	public void TouchControl()
	{
		// Throttle
		tmpAccel = 1;
		tmpBrake = 0;

		// Steer - Smooth
		if(Input.touchCount == 1) {
			// Right
			if(Input.GetTouch(0).position.x > Screen.width/2) {
				if(smoothSteer)
					tmpSteer = Mathf.Lerp (tmpSteer, 1f, Time.deltaTime * steerSensibility);
				else
					tmpSteer = 1;
			}
			// Left
			else {
				if(smoothSteer)
					tmpSteer = Mathf.Lerp (tmpSteer, -1f, Time.deltaTime * steerSensibility);
				else
					tmpSteer = -1;
			}
		}
		else {
			tmpSteer = 0;
		}

		// Brake
		if(Input.touchCount > 1) {
			tmpAccel = 0;
			tmpBrake = 1;
		}

		carCtrl.tmpSteer = tmpSteer;

		// Off
		carCtrl.handbrake = false;
		carCtrl.boost = false;
	}

}
