using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

using InControl;

public class SceneLoader : MonoBehaviour {
    InputDevice inputDevice;
    [SerializeField] string scene = "tutorial";
    [SerializeField] Text loadingText;

    bool loadScene = false;

	void Start () {
	
	}
	

    void Update(){
        // Read every frame so whichever controller was used last can start the load.
        inputDevice = InputManager.ActiveDevice;
        if ( Input.GetKeyUp(KeyCode.Space) ||
             inputDevice.Action1.WasPressed || inputDevice.MenuWasPressed  ) { 

            // The guard makes repeated presses start the load only once.
            if (!loadScene) {
                loadScene = true;
                loadingText.text = "Loading...";
                StartCoroutine(LoadNewScene());
            }
        }

        if (loadScene) {
            // Alpha ping-pongs between 0 and 1, a full cycle every 2 s.
            loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1));
        }
    }

    IEnumerator LoadNewScene() {
        // Start an asynchronous operation to load the scene that was passed to the LoadNewScene coroutine.
        PlayerPrefs.SetString("CurrentLevel", "coastdrive");
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);
        // While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done.
        while (!async.isDone) {
            yield return null;
        }
    }
}
