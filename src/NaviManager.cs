/*
 * Persistent singleton whose public methods handle navigation and settings. Scene changes go
 * through MySceneLoader, and pause, save and load are forwarded to GameManager. Options such as
 * level, resolution, quality, frame rate and camera are stepped in the direction given by suunta.
 * Choices are saved in PlayerPrefs so they outlive scene loads.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class NaviManager : MonoBehaviour {
	public static NaviManager Instance = null;		//Static instance of NaviManager which allows it to be accessed by any other script.
	/// <summary>
	/// The array order defines the index saved under SelectedLevel.
	/// </summary>
	string[] levels = new string[] {"tutorial","testdrive","peaks"};	
	
	/// <summary>
	/// currLevelIndex is 1-based, and both fields keep these starting values until a LevelSelect
	/// call sets them.
	/// </summary>
	int currLevelIndex = 0;
	int levelCount = 6;
	
	public Dictionary<int, Map> maps;
	
	//Awake is always called before any Start functions
	void Awake()
	{
		//Check if instance already exists
		if (Instance == null)
			
			//if not, set instance to this
			Instance = this;
		
		//If instance already exists and it's not this:
		else if (Instance != this)
			
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a NaviManager.
			Destroy(gameObject); 
		
		//Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad(gameObject);
	}

	public void Start () {
		Debug.Log("NaviManager initialize");
	}

	// Update is called once per frame
	public void Update () {

	}
	
			
	public void Null()
	{
		//just dummy.
	}
	
	/// <summary>
	/// Unlike Restart, this reloads without aborting the game or restoring the time scale.
	/// </summary>
	public void Retry()
	{
		MySceneLoader.Reload();
	}
	
	public void Quit()
	{
		MySceneLoader.LoadLevel("title");
	}
	
	public void Pause()
	{
		GameManager.Instance.Pause();
	}
	
	public void Save()
	{
		GameManager.Instance.Save();
	}
	
	public void Load()
	{
		GameManager.Instance.Load();
	}
	
	
	
	public void Restart()
	{	
		// The null check lets this work in scenes without a GameManager, where only the reload
		// happens.
		if (GameManager.Instance != null)
		{
			GameManager.Instance.Abort();
			// Sets the game speed to normal
			Time.timeScale = GameManager.Instance.getRegularTimeScale();
		}
		
		MySceneLoader.Reload();
	}	
	
	public void GoTo(string levelname)
	{	
		if (GameManager.Instance != null)
		{
			GameManager.Instance.Abort();
			// Sets the game speed to normal
			Time.timeScale = GameManager.Instance.getRegularTimeScale();
		}
		
		MySceneLoader.LoadLevel(levelname);
	}
	
	/// <summary>
	/// Steps one level forward and wraps at the end. Example: with no saved choice, 0 becomes 1 and
	/// testdrive is saved; a saved 2 becomes 3, which wraps to 0, so tutorial is saved.
	/// </summary>
	public void LevelSelect()
	{
		int level = 0;
		
		if(PlayerPrefs.HasKey("SelectedLevel"))
			level = PlayerPrefs.GetInt("SelectedLevel");

		level++;
		if (level >= levels.Length)
			level = 0;

		currLevelIndex = level+1;
		levelCount = levels.Length;
			
		PlayerPrefs.SetInt("SelectedLevel", level);
		PlayerPrefs.SetString("CurrentLevel", levels[level]);
	}
	
	/// <summary>
	/// Steps by suunta, and a step past either end jumps to the other end, which suits steps of
	/// one. Example: a saved 0 with suunta -1 gives 2, so peaks is saved.
	/// </summary>
	public void LevelSelect(int suunta)
	{
		int level = 0;
		
		if(PlayerPrefs.HasKey("SelectedLevel"))
			level = PlayerPrefs.GetInt("SelectedLevel");
		
		level = level + suunta;
		if (level >= levels.Length)
			level = 0;
		else if (level < 0)
			level = levels.Length - 1;

		currLevelIndex = level+1;
		levelCount = levels.Length;
			
		PlayerPrefs.SetInt("SelectedLevel", level);
		PlayerPrefs.SetString("CurrentLevel", levels[level]);
	}
	
	public int getLevelIndex()
	{
		return currLevelIndex;
	}
	
	public int getLevelCount()
	{
		return levelCount;
	}
	
	/// <summary>
	/// The loop replaces the saved index with the mode that matches the current screen size, so
	/// stepping starts from what is shown. Example: with three modes and the screen at index 2,
	/// suunta 1 gives 3, which wraps to 0 and is applied fullscreen.
	/// </summary>
	public void Resolution(int suunta)
	{
		int resol = PlayerPrefs.GetInt("Resolution");
		Resolution [] resolutions = Screen.resolutions;
		
		int validresol = 999;
		
		for (int i = 0; i < resolutions.Length; i++)
		{
			if(Screen.width == resolutions[i].width && Screen.height == resolutions[i].height)
			{
				validresol = i;
				resol = i;
				PlayerPrefs.SetInt("Resolution", resol);
			}
		}
		
		resol = resol + suunta;
		if (resol >= resolutions.Length)
			resol = 0;
		else if(resol < 0)
			resol = resolutions.Length -1;

		Screen.SetResolution(resolutions[resol].width, resolutions[resol].height, true);
		PlayerPrefs.SetInt("Resolution", resol);
		PlayerPrefs.SetString("CurrentResolution", "" + resolutions[resol].width + "x" + resolutions[resol].height);
		
		MyDebug.Log("changed Resolution option to: " + resolutions[resol].width + "x" + resolutions[resol].height);
	}
	
	public void Antialiasing(int suunta)
	{
		MyDebug.Log("antialias setting obselete");
	}
	
	
	public void Shadows(int suunta)
	{
		MyDebug.Log("shadow setting obselete");
	}
	
	/// <summary>
	/// Steps through the project's quality levels with wraparound; passing true also applies the
	/// costly changes of the switch.
	/// </summary>
	public void Quality(int suunta)
	{
		int quality_level = QualitySettings.GetQualityLevel();
		
		quality_level = quality_level + suunta;
		
		if(quality_level < 0)
			quality_level = QualitySettings.names.Length -1;
		else if (quality_level >= QualitySettings.names.Length)
			quality_level = 0;
		
		QualitySettings.SetQualityLevel(quality_level, true);
		PlayerPrefs.SetInt("Quality", quality_level);
	}
	
	/// <summary>
	/// Toggles the saved flag whatever suunta is, then passes the new value to a Camera_FX object's
	/// Activate handler if the scene has one.
	/// </summary>
	public void VideoFX(int suunta)
	{
		bool fx_value = PlayerPrefsX.GetBool("VideoFX");
		fx_value = !fx_value;
		
		PlayerPrefsX.SetBool("VideoFX", fx_value);
		
		if( GameObject.Find("Camera_FX") != null)
		{
			GameObject cameraFX = GameObject.Find("Camera_FX");
			cameraFX.SendMessage("Activate", fx_value);
		}
		
		MyDebug.Log("changed VideoFX option to: " + fx_value);
	}	
	
	public void ExitToSystem()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Each manager's Delete runs before PlayerPrefs.DeleteAll, and the time scale is restored
	/// before the reload.
	/// </summary>
	public void Reset()
	{
		Debug.Log("HARD RESET");

		GameManager.Instance.Delete();
		ChallengeManager.Instance.Delete();
		SoundManager.Instance.Delete();
		UpgradeManager.Instance.Delete();
		PlayerPrefs.DeleteAll();
		
		Time.timeScale = GameManager.Instance.getRegularTimeScale();
		MySceneLoader.Reload();
	}
	
	/// <summary>
	/// Toggles between 60 and 30 and ignores suunta: a missing key counts as 60, so the first call
	/// saves 30.
	/// </summary>
	public void FPS(int suunta)
	{
		int value = 60;
		if(PlayerPrefs.HasKey("FPS"))
			value = PlayerPrefs.GetInt("FPS");
			
		if(value < 60)
			value = 60;
		else
			value = 30;
		
		PlayerPrefs.SetInt("FPS", value);
		// no effect in editor
		Application.targetFrameRate = value;
		
	}	
	
	/// <summary>
	/// Each step of suunta moves the distance by 5.
	/// </summary>
	public void CameraDist(int suunta)
	{
		if(GameManager.Instance == null)
			return;
		
		float camDist = GameManager.Instance.getCameraDist();
		GameManager.Instance.setCameraDist(GameManager.Instance.getCameraDist() + suunta*5);
	}
	
	/// <summary>
	/// Two presets each pair an angle with a distance. The current angle picks a preset by exact
	/// match, or 0 if none matches, and the step is clamped rather than wrapped. Example: angle -19
	/// is index 1, and suunta 1 gives 2, which is clamped back to 1.
	/// </summary>
	public void CameraAngle(int suunta)
	{

		if(GameManager.Instance == null)
			return;
		
		string[] quality_names = { "MEDIUM", "HIGH" };
		float[] quality_value = { 1.0f, -19.0f};
		float[] quality_distance = { 65, 80};
		
		int index = 0;
		float currentValue = GameManager.Instance.getCameraAngle();
		
		for(var i=0; i < quality_value.Length; i++)
		{
			if(quality_value[i] == currentValue)
				index = i;
		}
		index = index + suunta;
		
		
		index = Mathf.Clamp(index, 0, quality_value.Length-1);

		
		PlayerPrefs.SetString("CameraAngleName", quality_names[index]);
		GameManager.Instance.setCameraAngle(quality_value[index]);
		GameManager.Instance.setCameraDist(quality_distance[index]);
	}
}
