using UnityEngine;

public class DebugTextMileage : MonoBehaviour {

    public TextMesh myText;

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        // Requires myText and UpgradeManager.Instance to be set.
        myText.text = "ODO " + UpgradeManager.Instance.getCurrentMileage();
    }
}
