using UnityEngine;

public class MenuMusicVolume : MonoBehaviour {

	// Use this for initialization
	public AudioSource myAudio;
	void Start () {
		if(myAudio){
			// Ignoring the listener volume leaves only the SoundManager music setting, read every
			// frame, in control of the volume.
			myAudio.ignoreListenerVolume = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!myAudio || SoundManager.Instance == null){
			return;
		}
		myAudio.volume = SoundManager.Instance.getMusicVol();
	}
}
