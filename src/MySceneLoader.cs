// Script for loading scenes

using UnityEngine;
using UnityEngine.SceneManagement;

public static class MySceneLoader {

	/// <summary>
	/// Reloads through the loading scene, passing the current scene's name the same way LoadLevel
	/// does.
	/// </summary>
	public static void Reload () {
		// Get active scene name
		string currentScene = SceneManager.GetActiveScene().name;

		// temp switch
		PlayerPrefs.SetString("NextLevel", currentScene);
		SceneManager.LoadScene("blankLoader");
	}

	// Fade to grey before scene change
	public static void LoadLevel (string skene) {

		// the level to be loaded is set to spinning logo scene's PlayerPrefs
		PlayerPrefs.SetString("NextLevel", skene);

		//trigger Camera_FX:
		if (GameObject.Find("Camera_FX") != null) {
			GameObject kame = GameObject.Find("Camera_FX");
			kame.SendMessage("Vaihto");
		}

		SceneManager.LoadScene("blankLoader");
	}

	// No fancy business
	public static void LoadLevelDirectly (string skene) {
		SceneManager.LoadScene(skene);
	}

	public static void LoadLevel (int skene) {
		SceneManager.LoadScene(skene);
	}

	public static string loadedLevelName () {
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// The returned AsyncOperation is discarded, so callers cannot track progress or completion.
	/// </summary>
	public static void LoadLevelAsync (string skene) {
		SceneManager.LoadSceneAsync(skene);
	}

	public static void LoadLevelAsync (int skene) {
		SceneManager.LoadSceneAsync(skene);
	}

}
