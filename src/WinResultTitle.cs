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
		// Only game over sets the title: Lose phase shows "BUSTED!", Win phase shows "ESCAPED!",
		// any other phase leaves it empty.
		if (myText && GameManager.Instance != null && GameManager.Instance.gameOver) {
						if (GameManager.Instance.currentPhase == GameManager.GamePhase.Lose) {
								myText.text = "BUSTED!";
						} else if (GameManager.Instance.currentPhase == GameManager.GamePhase.Win) {
								myText.text = "ESCAPED!";
						}

				}
	}
}
