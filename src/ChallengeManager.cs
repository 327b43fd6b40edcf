/*
 * Tracks achievements per level, shows on-screen popups for them and keeps them in a JSON file.
 * Achieve builds a key from the loaded level name and the given name. If the key is new, it queues
 * a popup coroutine and saves. The three popup coroutines share the busy flag, so each one waits
 * until the previous popup's display time ends. Start restores the list through Load, and ListAll
 * reports progress against the fixed catalogue of keys built in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Shape serialized by JsonUtility; its fields are what Save writes and Load reads back.
/// </summary>
[Serializable]
internal class ChallengeData {
	public bool moneyChallenge;
	public List<string> achievements = new List<string>();
}

public class ChallengeManager : MonoBehaviour {
	private bool moneyChallenge = false;
	public GameObject ilmoitus;
	public GameObject ilmoitusTyhja;
	public GameObject ilmoitusTeksti;
	public Vector3 ilmoitusPositio;
	public Vector3 ilmoitusTyhjaPositio;
	/// <summary>
	/// Grows by 0.1 for every popup and is never reset, so each popup sits a little further along
	/// the forward axis than the last.
	/// </summary>
	private float zIndex = 0.0f;
	public float delay = 2.7f;
	/// <summary>
	/// Shared by all popup coroutines; while it is true, a newly started popup waits frame by frame
	/// before showing.
	/// </summary>
	private bool busy = false;
	public List<string> achievements = new List<string>();
	/// <summary>
	/// Keys in the same level;name form that Achieve stores; ListAll counts only these.
	/// </summary>
	private List<string> achievementNames = new List<string>();
	
	public static ChallengeManager Instance = null;
	
	public void Awake() {
		// Every catalogue key has the peaks prefix, so achievements earned in other levels are
		// stored but never counted by ListAll.
		achievementNames.Add("peaks;QuickRun");
		achievementNames.Add("peaks;Big Money");
		achievementNames.Add("peaks;No Bullets Shot");
		achievementNames.Add("peaks;Untouchable");
		achievementNames.Add("peaks;Wrecker");
		achievementNames.Add("peaks;Survivor");
		achievementNames.Add("peaks;Secret");
		achievementNames.Add("peaks;Pathfinder");
		achievementNames.Add("peaks;Homerun");
		achievementNames.Add("peaks;Small Time Crook");
		
		//hoidaa manageria paikallaan mut tee duplikaatit pois
		if (Instance == null) 
			Instance = this;
		else if (Instance != this) 
			Destroy(gameObject);
		DontDestroyOnLoad (gameObject);  
	}
	
	public void Start() {
		//initializes achievements list
		if(achievements == null) {
			achievements = new List<string>();
		}
		// Runs after Awake, and replaces achievements with the saved list when the file parses.
		Load();
	}
	
	public void Achieve(string achievementName) { //achievement is a combi of levelname+ulkonimi
		// Example: in level peaks, Achieve("Wrecker") stores peaks;Wrecker, which matches a
		// catalogue entry.
		string achievement = MySceneLoader.loadedLevelName() + ";" + achievementName;
		// A repeat call returns here, with no popup and no save.
		if(achievements.Contains(achievement)) {
			return;
		}
		achievements.Add(achievement);
		StartCoroutine ("Ilmoita", achievementName);
		Save();
	}
	
	public void Shout(string achievementName) { // no need for levelname since these can be re and re used
		StartCoroutine ("IlmoitaTeksti", achievementName);
	}
	
	private IEnumerator Ilmoita(string achievementName) {
		// busy turns false only after the running popup's wait ends, so this loop holds until
		// then.
		while(busy) {
			yield return null;
			yield return null;
			
		}
		busy = true;
		zIndex += 0.1f;
		if(ilmoitus) { 
			GameObject currIlmoitus = Instantiate (ilmoitus, ilmoitusPositio + Vector3.forward*zIndex, Quaternion.identity);
			currIlmoitus.SendMessage ("Kirjoita", "\""+achievementName+"\"");
			Destroy(currIlmoitus, delay);
		}
		// Keeping busy set for the same delay as the Destroy stops the next popup from overlapping
		// this one.
		yield return new WaitForSeconds(delay);
		busy = false;
	}
	
	
	private IEnumerator IlmoitaTyhja(string achievementName) {
		while(busy) {
			yield return null;
		}
		busy = true;
		zIndex += 0.1f;
		if(ilmoitusTyhja) { 
			GameObject currIlmoitus = Instantiate (ilmoitusTyhja, ilmoitusTyhjaPositio + Vector3.forward*zIndex, Quaternion.identity);
			currIlmoitus.SendMessage ("Kirjoita", "\""+achievementName+"\"");
			Destroy(currIlmoitus, 1.7f); // stayfor
		}
		yield return new WaitForSeconds(1.7f);
		busy = false;
	}
	
	private IEnumerator IlmoitaTeksti(string achievementName) {
		while(busy) {
			yield return null;
		}
		busy = true;
		zIndex += 0.1f;
		if(ilmoitusTeksti) { 
			GameObject currIlmoitus = Instantiate (ilmoitusTeksti, ilmoitusTyhjaPositio + Vector3.forward*zIndex - Vector3.up*2, Quaternion.identity);
			currIlmoitus.SendMessage ("Kirjoita", achievementName);
			Destroy(currIlmoitus, 2.3f); // stayfor
		}
		yield return new WaitForSeconds(2.3f);
		busy = false;
	}
	
	public void TimeRecord() {
		StartCoroutine ("IlmoitaTyhja", "NEW RECORD");
	}
	
	public void QuickRun() {
		Achieve("QuickRun");
	}
	
	public void BigMoney() {
		Achieve("Big Money");
	}
	
	public void NoBulletsShot() {
		Achieve("No Bullets Shot");
	}
	
	public void Untouchable() {
		Achieve("Untouchable");
	}
	
	public void Wrecker() {
		Achieve("Wrecker");
	}
	
	public void Survivor() {
		Achieve("Survivor");
	}
	public void Secret() {
		Achieve("Secret");
	}
	public void Pathfinder() {
		Achieve("Pathfinder");
	}
	public void Homerun() {
		Achieve("Homerun");
	}
	public void SmallTimeCrook() {
		Achieve("Small Time Crook");
	}
	
	public string ListAll() {
		int completed = 0;
		foreach(string kirjoitus in achievementNames) {
			if(achievements.Contains(kirjoitus)) completed++;
		}
		
		// Example: 3 of 10 catalogue keys held gives 0.3 * 100 = 30, shown as 30%.
		float percent = Mathf.Round(((float)completed/ achievementNames.Count) *100);
		string huonokirjoitus = "COMPLETED: " + completed + "/" + achievementNames.Count + " - " + percent + "%\n\n";
		
		foreach(string kirjoitus in achievementNames) {
			// Index 1 is the display name after the level prefix.
			string[] k = kirjoitus.Split(';');
			huonokirjoitus += k[1] + ": \t" + achievements.Contains(kirjoitus) + "\n";
		}
		
		return huonokirjoitus;
	}
	
	public string ListAll(string levelname) {
		int completed = 0;
		foreach(string kirjoitus in achievementNames) {
			if(achievements.Contains(kirjoitus)) completed++;
		}
		
		float percent = Mathf.Round(((float)completed/ achievementNames.Count) *100);
		string huonokirjoitus = "COMPLETED: " + completed + "/" + achievementNames.Count + " - " + percent + "%\n\n";
		
		foreach(string kirjoitus in achievementNames) {
			string[] k = kirjoitus.Split(';');
			// Same report as ListAll(), but each line shows [X] or [ ] instead of True or False.
			string ii = achievements.Contains(kirjoitus) ? "[X]" : "[ ]";
			huonokirjoitus += k[1] + ": \t" + ii + "\n";
		}
		
		return huonokirjoitus;
	}
	
	public float TimeRecord(string levelname) {
		return GameManager.Instance.getTimeRecord(levelname);
	}
	
	public int ScoreRecord(string levelname) {
		return GameManager.Instance.getMoneyRecord(levelname);
	}
	
	public void Save() {	
		Debug.Log ("saving data..");
		
		ChallengeData data = new ChallengeData ();
		data.moneyChallenge = moneyChallenge;
		// The live list reference goes into the data object, which is serialized straight away.
		data.achievements = achievements;
		
		File.WriteAllText(Application.persistentDataPath + "/challengeInfo.dat", JsonUtility.ToJson(data));
	}
	
	public void Load() {
		if(File.Exists(Application.persistentDataPath + "/challengeInfo.dat")) {
			
			ChallengeData data = null;
			try {
				// Malformed JSON throws ArgumentException, which is caught so the current
				// in-memory state stays unchanged.
				data = JsonUtility.FromJson<ChallengeData>(File.ReadAllText(Application.persistentDataPath + "/challengeInfo.dat"));
			} catch(ArgumentException) {
			}
			if(data == null) {
				return;
			}
			moneyChallenge = data.moneyChallenge;
			// If the parsed list is null, the current list is kept rather than replaced.
			if(data.achievements != null) {
				achievements = data.achievements;
			}
		}
	}
	
	public void Delete() {
		if(File.Exists(Application.persistentDataPath + "/challengeInfo.dat")) {
			File.Delete(Application.persistentDataPath + "/challengeInfo.dat");
		}
		// Clears the in-memory list too, so Achieve treats every key as new; the next Save writes
		// the file again.
		achievements = new List<string>();
	}
}
