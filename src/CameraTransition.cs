/*
 * Plays short VHS-style glitch transitions on the postVHSPro effect, gated by a saved VideoFX
 * preference that defaults to on. Vaihto or Snadi picks a random line offset and duration, zeroes
 * timer and starts the animation. Update then runs Animate and advances timer until transitionTime
 * + randomTime has passed, when Reset restores the noise and line values. Activate applies the
 * on/off setting, resetting the effect when off and toggling the vignette to match. debugDisable
 * makes every method return at once.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

public class CameraTransition : MonoBehaviour
{
	public postVHSPro myPostVHS;

	public bool debugDisable;

	bool poisPaalta;

	bool vaihto;
	
	float timer;

	float randomTime;
	
	private float screenLinesStartValue = 240;
	private float screenLinesEndValue = 24;
	
	private float animSpeed = 15;
	private float transitionTime = 0.3f;

	private float randomLines = 0.3f;

	public NoiseAndGrain myNoiseAndGrain;

	public VignetteAndChromaticAberration myVignet;


	void Start ()
	{
		if (debugDisable)
		{
			return;
		}

		if (!PlayerPrefs.HasKey("VideoFX"))
		{
			PlayerPrefsX.SetBool("VideoFX", true);
		}
		
		// While this is true, Update, Animate, Vaihto and Snadi do nothing.
		poisPaalta = !(PlayerPrefsX.GetBool("VideoFX"));		

		if (myPostVHS != null)
		{
			screenLinesStartValue = myPostVHS.screenLinesNum;
			myPostVHS.tapeNoiseOn = false;
		}

		Reset ();

		Activate (PlayerPrefsX.GetBool("VideoFX"));

		if (myPostVHS != null)
			myPostVHS.signalTweakOn = true;
	}


	void Update () 
	{
		if (debugDisable)
		{
			return;
		}

		if(poisPaalta) return;

		if(vaihto)
		{
			Animate();
			timer += Time.deltaTime;
		}

		// With transitionTime 0.3, Vaihto's randomTime of -0.15 to 0.45 gives transitions of 0.15
		// to 0.75 s; Snadi's gives 0.15 to 0.3 s.
		if(timer > transitionTime + randomTime)
		{
			Reset ();
		}
	}

	void Activate(bool aktiivinen)
	{
		if (debugDisable)
		{
			return;
		}

		poisPaalta = !aktiivinen;

		if(poisPaalta)
		{
			Reset();
		}

		if(myPostVHS != null)
		{
			myPostVHS.signalNoiseOn = true;
			myPostVHS.signalTweakOn = true;
		}

		if(myVignet != null)
		{
			myVignet.enabled = (aktiivinen);
		}
	}

	void Animate ()
	{
		if (debugDisable)
		{
			return;
		}

		if(poisPaalta || !(myPostVHS)) return;

		myPostVHS.tapeNoiseAmount = Mathf.Lerp(myPostVHS.tapeNoiseAmount, 0.1f, Time.deltaTime*animSpeed);
		myPostVHS.tapeNoiseAmount = Mathf.Clamp(myPostVHS.tapeNoiseAmount, 0.1f, 0.64f);

		// The first half of transitionTime pulls lines toward the low target plus randomLines,
		// then eases them back to the start count. The clamp keeps the value between 24 and the
		// start count.
		if (timer < (transitionTime / 2.0f))
		{
			myPostVHS.screenLinesNum = Mathf.Lerp(myPostVHS.screenLinesNum, screenLinesEndValue + randomLines, Time.deltaTime*animSpeed);
		}
		else 
		{
			myPostVHS.screenLinesNum = Mathf.Lerp(myPostVHS.screenLinesNum, screenLinesStartValue, Time.deltaTime*animSpeed);
		}
		myPostVHS.screenLinesNum = Mathf.Clamp(myPostVHS.screenLinesNum, screenLinesEndValue, screenLinesStartValue);
	}

	void Vaihto ()
	{
		if (debugDisable)
		{
			return;
		}

		if(poisPaalta) return;
		
		if(myPostVHS)
		{

			myPostVHS.enabled = true;
			myPostVHS.tapeNoiseOn = true;
		}

		// With the default values this ranges from -12 to 216; the clamp in Animate bounds the
		// resulting target.
		randomLines = Random.Range(-(screenLinesEndValue / 2.0f) , screenLinesStartValue - screenLinesEndValue);
		
		randomTime = Random.Range(-(transitionTime / 2.0f) , transitionTime + (transitionTime / 2.0f));
		
		timer = 0;
		
		vaihto = true;
	}
	
	void Snadi ()
	{
		if (debugDisable)
		{
			return;
		}

		if(poisPaalta) return;

		randomLines = Random.Range(0 , screenLinesStartValue - screenLinesEndValue);

		randomTime = Random.Range(-transitionTime / 2.0f, 0);
		
		timer = 0;
		
		vaihto = true;
	}
	
	void Reset ()
	{
		if (debugDisable)
		{
			return;
		}

		timer = 0;
		vaihto = false;
		
		if(myPostVHS)
		{
			myPostVHS.tapeNoiseAmount = 0.64f;
			myPostVHS.tapeNoiseOn = false;
			myPostVHS.screenLinesNum = screenLinesStartValue;
			myPostVHS.signalTweakOn = true;
		}
	}
}
