using UnityEngine;
using System.IO;

public class SoundManager : MonoBehaviour {

	public static SoundManager Instance = null;

	//sound channels
	public AudioSource[] kanava;
	
	public AudioSource overrideChannel;
	public AudioSource skidChannel;
	
	//sfx
	public AudioSource sfxSource;
	public AudioSource ambientSource;
	public AudioSource musicSource;
	public AudioSource speechSource;
	
	//ui sfx clips
	public AudioClip selectSFX;
	public AudioClip activateSFX;
	public AudioClip errorSFX;
	public AudioClip questionSFX;
	
	//game sfx clips
	public AudioClip robberySFX;
	public AudioClip slowmoSFX;
	public AudioClip nitroSFX;
	public AudioClip skidSFX;
	public AudioClip hitgroundSFX;
	public AudioClip gameoverSFX;
	
	//music
	public AudioClip music;
	public AudioClip[] musicTrack;
	public AudioClip ambientStart;
	public AudioClip ambientCops;

	//voices
	public AudioClip[] startGetaway;
	public AudioClip[] endGetaway;
	public AudioClip[] duringGetaway;

	//music transitions
	public bool fadeOut = false;
	public bool fadeOutDone = false;

	//mute
	bool mute = false;

	//Randomizes the pitch of a sound effect.
	public float lowPitchRange = .95f;				//The lowest a sound effect will be randomly pitched.	
	public float highPitchRange = 1.05f;			//The highest a sound effect will be randomly pitched.

	float musicVolume = 1f;
	float sfxVolume = 1f;

	void Awake ()
	{
		//Check if there is already an instance of SoundManager
		if(Instance == null){
			//if not, set it to this.
			Instance = this;
		} else if (Instance != this){  //If instance already exists:
			//Destroy this, this enforces our singleton pattern so there can only be one instance of SoundManager.
			Destroy(gameObject); 
		}

		//Set SoundManager to DontDestroyOnLoad so that it won't be destroyed when reloading our scene.
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	public void Start () {

		Debug.Log("soundmanager initialize");

		// Load runs first so the saved sfx volume is the one applied to the listener on the next
		// line.
		Load ();
		AudioListener.volume = sfxVolume;

		fadeOut = false;
		fadeOutDone = false;

		//jos sattuu että kanavia ei ole, niin sitten luodaan SFX-kanavasta fake supistus..
		if(kanava.Length < 1){
			kanava = new AudioSource[1];
			kanava[0] = sfxSource;
		}

		for(int i = 0; i < kanava.Length; i ++){
			if(kanava[i].isPlaying) kanava[i].Stop();
		}
		sfxSource.Stop();
		ambientSource.Stop();
	}

	public void Update(){
		// fadeOutDone stays true after the fade ends, so this block keeps running and stopping
		// both sources every frame until something clears the flag.
		if(fadeOut || fadeOutDone){

			//Nykyisen musiikin ja ambientin fadeout..
			if(ambientSource.volume > 0.1f){
				// The Lerp factor is deltaTime * 2, so each frame removes a share of what is left,
				// for example 1.0 becomes about 0.967 at 60 fps.
				musicSource.volume = Mathf.Lerp(musicSource.volume,0f, Time.deltaTime * 2);
				ambientSource.volume = Mathf.Lerp(ambientSource.volume,0f, Time.deltaTime * 2);
			}else{
				ambientSource.Stop();
				musicSource.Stop();
				fadeOutDone = true;
				fadeOut = false;
			}
		}
	}

	public void StopMusic(){
		fadeOut = true;
	}

	//Used to play ambient audio clips.
	public void PlayAmbient (AudioClip clip){
		//Set the clip of our efxSource audio source to the clip passed in as a parameter.
		ambientSource.Stop ();
		ambientSource.clip = clip;
		
		//Play the clip.
		ambientSource.Play ();
	}

	//Used to play music clips.
	public void PlayMusic (AudioClip clip){
		MyDebug.Log("Music activated.");

		//Set the clip of our efxSource audio source to the clip passed in as a parameter.
		musicSource.Stop ();
		musicSource.clip = clip;
		// Music ignores AudioListener.volume, so the sfx setting, which drives the listener, does
		// not scale music; music has its own musicVolume.
		musicSource.ignoreListenerVolume = true;
		
		//Play the clip.
		musicSource.Play ();
	}

	//Used to play single sound clips.
	//Ei randomize pitchia..
	public void PlaySingle (AudioClip clip){

		if(clip == null){
			return;
		}

		//uusi versio, laitetaanko uusi clippi kanavalle joka on "free".
		//default on channel 0 (myös sfxsourcen fallback versio)
		int myChannel = 0;
		for(int i = 0; i < kanava.Length; i ++){
			if(kanava[i].isPlaying == false){
				myChannel = i;
				break;
			}
		}

		kanava [myChannel].clip = clip;
		kanava [myChannel].Play ();
	}

		public void OverridePlaySingle (AudioClip clip){

			Debug.Log ("Override play SFX.");
			
			if(clip == null){
				return;
			}
			
			// The override channel is set to full volume each time, so PitchAll and MuteAll, which
			// do not touch it, never silence slow-mo or game-over sounds.
			overrideChannel.volume = 1f;
			
			overrideChannel.clip = clip;
			overrideChannel.Play ();


	}

	public void RelaxJustSkidding(bool doSkid){
		// Outside a running game the request is treated as a stop, so skidding cannot be heard
		// before the start or after game over.
		if (GameManager.Instance.gameStarted == false || GameManager.Instance.gameOver) doSkid = false;
		// These early returns keep the skid loop from restarting every frame while it is already
		// playing.
		if (doSkid && skidChannel.isPlaying) return;
		if (doSkid == false && skidChannel.isPlaying == false) return;

			skidChannel.volume = sfxVolume;
			skidChannel.clip = skidSFX;
			if (doSkid) {
				skidChannel.Play ();
			}else{
				skidChannel.Stop();
			}

	}

	public void SlowMo(){
		OverridePlaySingle (slowmoSFX);
	}

	public void GameOver(){
		OverridePlaySingle (gameoverSFX);
	}


	//Used to play getaway speeches to client.
	public void GetawaySpeech (int phase){
		
		if (phase == 0) {
			RandomizeSpeech(startGetaway);
		}else if(phase == 1){
			RandomizeSpeech(duringGetaway);

		//This is for speech after heist, before cashing out..
		}else{
			RandomizeSpeech(endGetaway);
		}
	
	}

	/// <summary>
	/// An empty array makes Random.Range return 0, and indexing clips[0] then throws.
	/// </summary>
	public void RandomizeSpeech(params AudioClip[] clips){

		
		//Generate a random number between 0 and the length of our array of clips passed in.
		int randomIndex = Random.Range (0, clips.Length);
		
		//Choose a random pitch to play back our clip at between our high and low pitch ranges.
		float randomPitch = Random.Range (lowPitchRange, highPitchRange);
		
		//Set the pitch of the audio source to the randomly chosen pitch.
		speechSource.pitch = randomPitch;
		
		//Set the clip to the clip at our randomly chosen index.
		speechSource.clip = clips[randomIndex];
		
		//Play the clip.
		speechSource.Play ();
	}

	//intro music
	public void IntroPhase(){
		PlayMusic(this.ambientStart);
	}

	//chase music
	public void ChasePhase(){
		PlayMusic(musicTrack[Random.Range(0,musicTrack.Length)]);
		PlayAmbient(ambientCops);
	}
	
	//ground hit sound
	public void GroundHit(){
		// The clip is passed twice, so the random pick always lands on the same clip and only the
		// pitch varies.
		RandomizeSfx(hitgroundSFX,hitgroundSFX);
	}

	//Used to play single sound clips.
	public void RandomizeSfx (params AudioClip[] clips){
		
		
		//Generate a random number between 0 and the length of our array of clips passed in.
		int randomIndex = Random.Range (0, clips.Length);
		
		//Choose a random pitch to play back our clip at between our high and low pitch ranges.
		float randomPitch = Random.Range (lowPitchRange, highPitchRange);
		
		//Set the pitch of the audio source to the randomly chosen pitch.

		//jokainen oma kanava..
		int myChannel = 0;
		for(int i = 0; i < kanava.Length; i ++){
			if(kanava[i].isPlaying == false){
				myChannel = i;
				break;
			}
		}
		kanava [myChannel].pitch = randomPitch;
		
		kanava [myChannel].clip = clips [randomIndex];

		//Play the clip.
		kanava [myChannel].Play ();
	}


	public float getMusicVol(){
		return musicVolume;
	}

	public void MusicVolume(int suunta){

		// Any input larger than one step is clamped, so each call moves the volume by exactly one
		// 0.2 step.
		suunta = Mathf.Clamp (suunta, -1, 1);

		musicVolume+= suunta * 0.2f;
		// The volume wraps around: 1.0 plus 0.2 goes to 0 and mutes, and 0.2 minus 0.2 goes back
		// up to 1. Float drift can leave values such as 0.6000001.
		if (musicVolume > 1f) {
			musicVolume = 0f;
			mute = true;
		}else if(musicVolume <= 0f){
			musicVolume = 1f;
			mute = false;
		}else{
			mute = false;
		}

		musicSource.volume = musicVolume;

		Save ();
	}
	
	
	public void MenuSelection(){
		RandomizeSfx (selectSFX, selectSFX);
	}
	
	public void MenuActivate(){
		RandomizeSfx (activateSFX, activateSFX);
	}

	public void UseNitro(){
		
		if (sfxSource.isPlaying) {
			return;
		} 
		sfxSource.clip = nitroSFX;
		sfxSource.Play ();
		return;
	}
	
	public void MenuError(){
		PlaySingle (errorSFX);
	}

	public void MenuQuestion(){
		PlaySingle (questionSFX);
	}

	//SFX 
	public void SFXVolume(int suunta){
		
		suunta = Mathf.Clamp (suunta, -1, 1);
		
		sfxVolume+= 0.2f * suunta;

		// This wraps the same way as the music volume but sets no mute flag.
		if(sfxVolume > 1f){ sfxVolume = 0f; }
		else if (sfxVolume <= 0f){ sfxVolume = 1f; }
		
		sfxSource.volume = sfxVolume;
		ambientSource.volume = sfxVolume;
		AudioListener.volume = sfxVolume;

		
		Debug.Log("sfx vola: " + sfxVolume);

		Save ();
	}
	
	
	public int getSFXVolume(){
		return (int)(sfxVolume * 100);
	}

	public int getMusicVolume(){
		return (int)(musicVolume * 100);
	}

	public void PitchAll(float pitching){
		musicSource.pitch = pitching;
		ambientSource.pitch = pitching;
		// Any pitch below 1, such as the 0.8 used by the tutorial pause, silences every sfx
		// channel; pitch 1 or more restores the saved sfx volume.
		if(pitching < 1){
			SFXChannelsVolume(0f);
		}else{
			SFXChannelsVolume(sfxVolume);
		}
	}

	public void SFXChannelsVolume(float vola){
		sfxSource.volume = vola;
		if(kanava.Length > 0){
			for(int i = 0; i < kanava.Length; i ++){
				kanava[i].volume = vola;
			}
		}
	}

	public void MuteAll(bool suunta){
		if(suunta){
			SFXChannelsVolume(0f);
			ambientSource.volume = 0f;
			musicSource.volume = 0f;
			AudioListener.volume = 0f;
		}else{
			SFXChannelsVolume(sfxVolume);
			ambientSource.volume = sfxVolume;
			musicSource.volume = musicVolume;
			AudioListener.volume = sfxVolume;
		}
	}
	
	
	public void Save(){
		
		Debug.Log("saving audio data..");
		
		// The file holds two raw floats, sfx first and then music, 8 bytes in all; Load reads it
		// only when the length matches exactly.
		FileStream file = File.Create (Application.persistentDataPath + "/audioInfo.dat");
		BinaryWriter writer = new BinaryWriter (file);
		
		AudioData data = new AudioData ();
		
		data.sfxVolume = sfxVolume;
		data.musicVolume = this.musicVolume;
		
		writer.Write (data.sfxVolume);
		writer.Write (data.musicVolume);
		writer.Close ();
	}
	
	public void Load(){
		if (File.Exists (Application.persistentDataPath + "/audioInfo.dat")) {
			
			FileStream file = File.Open (Application.persistentDataPath + "/audioInfo.dat", FileMode.Open);
			AudioData data = null;
			// A file of any other size is ignored and the current volumes are kept.
			if (file.Length == 8) {
				BinaryReader reader = new BinaryReader (file);
				data = new AudioData ();
				data.sfxVolume = reader.ReadSingle ();
				data.musicVolume = reader.ReadSingle ();
			}
			file.Close ();

			if (data != null) {
				sfxVolume= data.sfxVolume;
				musicVolume = data.musicVolume;
			}
		}

		// These run even when no file exists, so the sources always start from the stored or
		// default volumes.
		sfxSource.volume = sfxVolume;
		ambientSource.volume = sfxVolume;
		musicSource.volume = musicVolume;

	}
	
	//Function to delete
	public void Delete(){
		if (File.Exists (Application.persistentDataPath + "/audioInfo.dat")) {
			
			File.Delete (Application.persistentDataPath + "/audioInfo.dat");
		}
	}

}
