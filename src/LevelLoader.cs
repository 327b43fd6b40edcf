/*
 * Loading screen that reads the level name from PlayerPrefs, shows its nickname and the chosen
 * vehicle, then loads that scene asynchronously. Awake resets the UI and works out the target
 * scene. Start launches the coroutine, which updates a percentage text and a scaled bar while
 * loading. It holds activation until the player presses a button when a GamepadManager exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using InControl;

public class LevelLoader : MonoBehaviour {
	public GameObject progressbar;
	public GameObject progressbarBG;
	public float progress;

	public TextMesh levelname;
	public TextMesh carname;

	public string lName = string.Empty;
	public string manualLevel = "tutorial";
	public bool manualSelection;
	string prosentti = string.Empty;
	string nextLevel;
	string currentHighscoreId;
	string currentFastestlapId;
	public TextMesh loadingText;
	public TextMesh guideText;

	void Awake () {

		if(guideText){
			guideText.gameObject.SetActive(false);
		}

		if(loadingText){
			loadingText.gameObject.SetActive(true);
		}

		if(progressbarBG){
			progressbarBG.SetActive(true);
		}

		if(progressbar){
			progressbar.SetActive(true);
		}

		if(SoundManager.Instance != null){
		}

		if(levelname != null){
			levelname.text = " ";
		}

		if(carname != null){
			carname.text = " ";
		}

		// manualSelection overwrites the stored level, so everything below loads manualLevel.
		if(manualSelection){
			PlayerPrefs.SetString("CurrentLevel", manualLevel);
		}

		// A stored name shorter than two characters falls back to the title scene.
		if(PlayerPrefs.GetString("CurrentLevel") != null && PlayerPrefs.GetString("CurrentLevel").Length > 1){
			nextLevel = PlayerPrefs.GetString("CurrentLevel");
		}else{
			nextLevel = "title";
		}

		lName = nextLevel;

		currentHighscoreId = nextLevel+"_time";
		currentFastestlapId = nextLevel+"_lap";

		if(levelname != null){
			levelname.text = GameManager.Instance.getMapNickname(PlayerPrefs.GetString("CurrentLevel")).ToUpper();
		}

		if(GameManager.Instance != null && UpgradeManager.Instance != null && carname != null){
			carname.text = "Vehicle: "+UpgradeManager.Instance.getCarName(GameManager.Instance.getVehicle(0));
		}

		if(progressbar != null){
			progressbar.transform.localScale = Vector3.one;
		}
		if(GameManager.Instance != null){
			// Tells GameManager loading is under way; the coroutine reports true once the scene is
			// ready.
			GameManager.Instance.LoadingDone(false);
		}
	}
	
	void Start(){
		coroutine = AsynchronousLoad(nextLevel);
		StartCoroutine(coroutine);
	}

	IEnumerator coroutine;

	IEnumerator AsynchronousLoad (string scene)
	{
		// Waiting one frame lets the screen draw its reset UI before the load begins.
		yield return null;
		
		AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
		// With activation held back, Unity stops loading at progress 0.9 and the scene waits until
		// allowSceneActivation is set.
		ao.allowSceneActivation = false;
		
		while (!ao.isDone)
		{
			// Progress is rescaled so 0.9 reads as full: 0.45 becomes 0.5, shown as "Loading 50%",
			// with the bar's z scale at 7.5.
			progress = Mathf.Clamp01(ao.progress / 0.9f);
			prosentti = Mathf.Ceil(progress * 100f)+"%";
			if(loadingText != null){
				loadingText.text = "Loading "+prosentti;
			}

			if(progressbar != null){
				progressbar.transform.localScale = new Vector3(1f, 1f, 15f*progress);
			}

			// The ready branch runs every frame at 0.9, so the button check below is polled until
			// activation goes through.
			if (ao.progress == 0.9f)
			{
				GameManager.Instance.LoadingDone(true);
				if(guideText){
					guideText.gameObject.SetActive(true);
				}

				if(loadingText){
					loadingText.gameObject.SetActive(false);
				}
				
				if(progressbar){
					progressbar.SetActive(false);
				}
				
				if(progressbarBG){
					progressbarBG.SetActive(false);
				}

				if(GamepadManager.Instance != null){
					if (GamepadManager.Instance.AnyButton() || Input.GetKeyUp(KeyCode.Space))
					{
						ao.allowSceneActivation = true;
						if(guideText){
							guideText.text = "STARTING...";
						}
					}
				}else{
					// With no GamepadManager there is no way to wait for input, so the scene
					// activates straight away.
					ao.allowSceneActivation = true;
					if(guideText){
						guideText.text = "STARTING...";
					}
				}
			}
			
			yield return null; //wait until we are done loading the scene
		}
	}
}

/// <summary>
/// Plain data pair of a task description and whether it has been achieved.
/// </summary>
public class LevelTask{
	public string description;
	public bool achieved;

	public LevelTask(string desc, bool ach){
		description = desc;
		achieved = ach;
	}
}
