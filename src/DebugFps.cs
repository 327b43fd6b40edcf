/*
 * Shows the average frames per second in a GUIText, refreshed every half second of game time.
 */
using UnityEngine;


public class DebugFps : MonoBehaviour {

	private float updateInterval = 0.5f;
	private float accum = 0;
	private float frames = 0;
	private float timeleft;
	public GUIText myText;
    private int leveys = 50;
    private int korkeus = 60;
    private string nykykontrolli = "Gamepad";

	void Start ()
    {
		timeleft = updateInterval; 
		
		if(myText == null)
		{
			myText = GetComponent<GUIText>();
		}
        
	}

	void Update()
    {
		timeleft -= Time.deltaTime;
		// Each frame adds its instant rate scaled by timeScale, e.g. 1/0.02 = 50; dividing the sum
		// by the frame count gives the mean.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		
		if( timeleft <= 0.0 )
		{
            if(myText)
            {
                myText.text = "" + (accum/frames).ToString("f1") + "FPS";
            }
				
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
        nykykontrolli = GameManager.Instance.currentControl.ToString();
	}
}
