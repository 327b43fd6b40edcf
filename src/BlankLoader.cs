using UnityEngine;

public class BlankLoader : MonoBehaviour { //loader for game loading screen bypass

	void Awake () { //load next level from PlayerPrefs, blankj level then skipped over to preferred next level as defined by PlayerPrefs
		string nextLev = PlayerPrefs.GetString("NextLevel");
		// A name of one character or less falls back to the title scene.
		if(nextLev.Length>1){
			MySceneLoader.LoadLevelDirectly(nextLev);
			}else{
			MySceneLoader.LoadLevelDirectly("title");
			}
	}
}
