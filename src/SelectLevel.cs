/*
 * A level picker. Awake instantiates each prefab in levelGos as a hidden set, and Start shows the
 * first one. The right trigger or right arrow steps forward, and the left trigger or left arrow
 * steps back, wrapping at both ends. Each change hides every set before showing the chosen one, so
 * only one set is visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectLevel : MonoBehaviour {

    public List<GameObject> levelSets = new List<GameObject>();
    public GameObject[] levelGos;
    int i;
    // Use this for initialization
    void Awake() {

        if (levelSets != null) {
            // Clearing the list stops inspector-serialized entries from mixing with the fresh
            // instances added below.
            levelSets.Clear();
        }

        for (int j = 0; j < levelGos.Length; j++) {
            GameObject g = Instantiate(levelGos[j], Vector3.zero, Quaternion.identity);
            g.SetActive(false);
            levelSets.Add(g);
        }
    }

    void Start() {
        // This needs at least one prefab in levelGos.
        ShowSelection(0);
    }

    //change gameobject based on input
    void Update() {
        // Right is checked first, and the return limits input to one step per frame.
        if (GamepadManager.Instance.RightTrigger() || Input.GetKeyDown(KeyCode.RightArrow) ) {
            ChangeLevel(1);
            return;
        }
        
        if ( GamepadManager.Instance.LeftTrigger() || Input.GetKeyDown(KeyCode.LeftArrow) ) {
            ChangeLevel(-1);
            return;
        }
    }

    /// <summary>
    /// hide all easier tahn know which is showing already
    /// </summary>
    void HideAll() {
        for (int j = 0; j < levelSets.Count; j++) {
            levelSets[j].SetActive(false);
        }
    }

    /// <summary>
    /// Show 1 set of objects
    /// </summary>
    /// <param name="selection"></param>
    void ShowSelection(int selection) {
        levelSets[selection].SetActive(true);
    }

    void ChangeLevel( int suunta ) {

        // With 3 sets: from i = 2, a step of +1 gives 3, which wraps to 0. From i = 0, a step of
        // −1 gives −1, which wraps to 2.
        i += suunta;
        //go cirle
        if ( i >= levelSets.Count ) {
            i = 0;
        }
        else if ( i < 0 ) {
            i = levelSets.Count-1;
        }

        HideAll();
        ShowSelection(i);
    }




}
