using UnityEngine;

public class Vilkutus : MonoBehaviour { //blinking beacon or target thingy

	private Renderer rendi;
	public float scaling = 12f;

	public float smoothTime=0.08f;
	private Vector3 velocity = Vector3.zero;

	// Use this for initialization
	void Start () {
		rendi = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Hides the beacon and stops its animation once the game is over.
		if(GameManager.Instance.gameOver){rendi.enabled=false;return;}
		transform.localScale = Vector3.SmoothDamp(transform.localScale,Vector3.one*scaling,ref velocity,smoothTime);
		// SmoothDamp only reaches the target exactly after enough frames; then scale snaps to 0.1
		// and the pulse restarts.
		if(transform.localScale==Vector3.one*scaling){
			Loop();
		}
	}

	private void Loop(){
		rendi.enabled = false;
		transform.localScale = Vector3.one*0.1f;
		rendi.enabled = true;
	}
}
