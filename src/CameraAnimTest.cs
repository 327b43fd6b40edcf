/*
 * Animates the postVHSPro effect every frame, ping-ponging tape noise and the screen line count
 * together.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

public class CameraAnimTest : MonoBehaviour 
{
	public postVHSPro myPostVHS;

	bool poisPaalta;

	bool vaihto;
	
	float timer;

	float randomTime;
	
	private float screenLinesStartValue = 240;
	private float screenLinesEndValue = 24;
	
	private float animSpeed = 15;
	private float transitionTime = 0.3f;

	private float randomLines = 0.3f;
	private float anim;

	public float animTime= 0.5f;

	// Use this for initialization
	void Start () 
	{
		if (myPostVHS != null)
		{
			screenLinesStartValue = myPostVHS.screenLinesNum;
			myPostVHS.tapeNoiseOn = false;
		}


		if (myPostVHS != null)
			myPostVHS.signalTweakOn = true;
	}

	// Update is called once per frame
	void Update () 
	{
		Animate ();
	}

	private void Animate ()
	{
		// With animTime 0.5, the value climbs from 0 to 0.5 over half a second and falls back, so
		// screen lines swing between 0 and 12.
		anim = Mathf.PingPong(Time.time, animTime);

		if(myPostVHS)myPostVHS.tapeNoiseAmount = anim;

		if(myPostVHS)myPostVHS.screenLinesNum = anim * screenLinesEndValue;
	}

	/// <summary>
	/// Returns the effect to its starting line count and fixed noise settings.
	/// </summary>
	void Reset ()
	{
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
