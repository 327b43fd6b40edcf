using UnityEngine;

public class copLight : MonoBehaviour { //cop-style red+blue lights, part of comp vehikkeli, will be applied in vehiclepool scripts and pops out on comp mode

	public GameObject blue;
	public GameObject red;
	private Renderer blueRend;
	private Renderer redRend;

	public Color redCol = Color.red;
	public Color blueCol = Color.blue;

	public float scaling = 2f;
	public float speed = 10f;

	// Use this for initialization
	void Start () {
		// Each light gets a slightly different speed so nearby cars don't flash in step.
		speed += Random.Range (-0.2f, 0.2f);
		blueRend = blue.GetComponent<Renderer> ();
		redRend = red.GetComponent<Renderer> ();
		blueRend.material.SetColor("_TintColor", blueCol);
		redRend.material.SetColor("_TintColor", redCol);
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameManager.Instance.getChaseStatus()) {
			return;		}
		blue.transform.localScale = Mathf.PingPong(speed*Time.time,scaling)*Vector3.one;
		// Red is offset by half the range, so it peaks while blue is smallest, alternating the two
		// lights.
		red.transform.localScale = Mathf.PingPong (speed*Time.time+scaling/2f, scaling)*Vector3.one;
	}
}
