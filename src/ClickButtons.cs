/*
 * Turns left mouse clicks into Click messages on objects tagged Button, found by a ray from the
 * camera. Update lets the pausedOnly and titleOnly flags pick one state check, so only the buttons
 * meant for the current menu state respond. Nothing responds while an upgrade popup is open.
 */
using UnityEngine;

public class ClickButtons : MonoBehaviour {
	public bool titleOnly;
	public bool pausedOnly;
	public Camera cam;

	// Use this for initialization
	void Start () {
		if(!cam)cam = gameObject.GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () { //updates certain buttons depending on states like pause, hubphase, compphase

		if (UpgradeManager.Instance.PopupPhase())
						return;
		if (pausedOnly) {
						Paused ();
				} else if (titleOnly) {
						Title ();
				} else {
						UnPaused ();	
				}
	}

	private void Title(){
		if (GameManager.Instance == null || GameManager.Instance.lukko)
			return;
		RayClick ();
	}

	private void Paused(){
		if (!GameManager.Instance.isPaused || GameManager.Instance.unpausing)
						return;
		RayClick ();
	}

	private void UnPaused () {
		if (GameManager.Instance.isPaused || GameManager.Instance.unpausing)
						return;
		RayClick ();
	}

	private void RayClick(){
		if(!cam.enabled)return;
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// Only the nearest collider is checked, so any non-Button collider in front blocks the
			// buttons behind it.
			if (Physics.Raycast (ray, out hit)) {
				if (hit.collider.tag=="Button") {
					hit.collider.gameObject.SendMessage("Click", 1, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
