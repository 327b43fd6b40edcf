// Stand-in for the postVHSPro VHS image effect: keeps the settings the game reads and writes, no rendering.
using UnityEngine;

public class postVHSPro : MonoBehaviour {
	public bool signalNoiseOn;
	public bool signalTweakOn;
	public bool tapeNoiseOn;
	public float tapeNoiseAmount;
	public float screenLinesNum;
}
