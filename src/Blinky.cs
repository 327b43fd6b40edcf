/*
 * Makes an object and all its child renderers flash in a loop, starting hidden whenever it is
 * enabled. Each call to Blink sets how long the new phase lasts before Update flips it.
 */
using UnityEngine;

public class Blinky : MonoBehaviour {

	public Renderer rendi;
	public Renderer[] visibleMeshes;
	private float lastBlink;
	private float blinkRate = 0.15f;
	private bool renderOn = true;

	private void Awake () {
		visibleMeshes = GetComponentsInChildren<Renderer> ();
	}

	private void OnEnable() {
		Blink(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > blinkRate + lastBlink) {
						if (renderOn) 
								Blink( false );
						else
								Blink (true);
						lastBlink = Time.time;
				}
	}

	void Blink(bool state){
		for(int i = 0; i < visibleMeshes.Length; i++){
			if(visibleMeshes[i]!=null)visibleMeshes[i].enabled=state;
			}
		renderOn = state;
		// A visible phase lasts 0.7 s and a hidden one 0.35 s, so the object shows about two
		// thirds of the time.
		if(renderOn){
			blinkRate = 0.7f;
		}else{
			blinkRate = 0.35f;
		}
	}
}
