/*
 * Each time it is enabled, stores levelName as the current level in PlayerPrefs and fills the
 * title, record and challenge text meshes from ChallengeManager.
 */
using UnityEngine;


public class LevelData : MonoBehaviour {
	public string levelName = "tutorial";
	public TextMesh myTitle;
	public TextMesh timeRecord;
	public TextMesh scoreRecord;
	public TextMesh myChallenges;
	
	void OnEnable () {
		// LevelLoader reads this key to choose which scene to load.
		PlayerPrefs.SetString ("CurrentLevel", levelName);
		PlayerPrefs.Save ();
		Debug.Log ("CurrentLevel set to: "+levelName);
		myTitle.text = levelName.ToUpper();
		timeRecord.text = string.Empty + ChallengeManager.Instance.TimeRecord(levelName);
		scoreRecord.text = string.Empty + ChallengeManager.Instance.ScoreRecord(levelName);
		myChallenges.text = ChallengeManager.Instance.ListAll();
	}
}
