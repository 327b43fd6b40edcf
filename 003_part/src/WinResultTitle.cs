using UnityEngine;

public class WinResultTitle : MonoBehaviour { //placed on busted/escaped text meshes in results screen

	public TextMesh myText;

	// Use this for initialization
	void Start () {
		if(!myText){
			myText = GetComponent<TextMesh>();
		}
		if(myText){
			myText.text = string.Empty;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Only game over sets the title: COMP phase shows "BUSTED!", HUT phase shows "ESCAPED!",
		// any other phase leaves it empty.
		if (myText && GameManager.Instance != null && GameManager.Instance.gameOver) {
						if (GameManager.Instance.currentPhase == GameManager.GamePhase.COMP) {
								myText.text = "BUSTED!";
						} else if (GameManager.Instance.currentPhase == GameManager.GamePhase.HUT) {
								myText.text = "ESCAPED!";
						}

				}
	}
}
