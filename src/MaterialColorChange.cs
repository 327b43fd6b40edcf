/*
 * Swings the material colour back and forth between colorStart and colorEnd, with each sweep
 * taking duration seconds.
 */
using UnityEngine;

public class MaterialColorChange : MonoBehaviour {
	public Renderer rend;
	public Color colorStart = Color.red;
	public Color colorEnd = Color.green;
	public float duration = 1.0F;

	void Start (){
		rend = GetComponent<Renderer>();
	}

	void Update(){
		// PingPong rises for duration seconds, then falls: with duration 1, time 1.5 gives 0.5 and
		// time 2 gives 0.
		float phi = Mathf.PingPong(Time.time, duration) / duration;
		rend.material.color = Color.Lerp(colorStart, colorEnd, phi);
	}
}
