using UnityEngine;

// This script is to be used with objects which instantiate and disappear during gameplay.
// The unity function OnBecameInvisible need also to be overrided for the removeNotVisible to remove the object.
// Since unity function OnBecameVisible is found also on the start of the game, use the firstTimeSeen to restrict
// the newly instantiated objects from being disabled due to Unity's OnBecameVisible message.
public class CurrentVisibility : MonoBehaviour {
	private bool firstTimeSeen = false;
	private float secondsBeenNotVisible = 0.0f;
	public bool removeNotVisible = false;
	public bool isVisible = false;
	
	// If object has been visible and has been invisible for this time, remove it
	public float removeAfter = 4.0f;
	
	// Update is called once per frame
	void Update () {
		if(!removeNotVisible) 
			return;
		
		// if the object has been seen but is now not visible increment a float by a second until object is visible again
		if(firstTimeSeen && !isVisible) {
			// Counts only after the object was seen once and while it is offscreen.
			secondsBeenNotVisible += Time.deltaTime;
			// With removeAfter 4, the object is deactivated in the first frame its unseen time
			// passes 4 seconds.
			if(secondsBeenNotVisible > removeAfter) {
				// Resetting first lets a reactivated object wait to be seen again before timing.
				Reset();
				gameObject.SetActive(false);
			}
		}
	} 
		
	void OnEnable() {
		Reset();
	}
	
	void OnBecameVisible() {
		secondsBeenNotVisible = 0.0f;
		isVisible = true;
		firstTimeSeen = true;
	} 
	
	void OnBecameInvisible() {
		isVisible = false;
		if(removeNotVisible && firstTimeSeen && secondsBeenNotVisible > removeAfter) {
			Reset();
			gameObject.SetActive(false);
		}
	}
	
	void Reset() {
		firstTimeSeen = false;
		secondsBeenNotVisible = 0;
	}
}
