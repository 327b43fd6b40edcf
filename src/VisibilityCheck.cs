using UnityEngine;

public class VisibilityCheck : MonoBehaviour { //disable self in child objects when not visible

	private void OnBecameVisible () {
		foreach (Transform child in transform) child.gameObject.SetActive (true);
	}

	/// <summary>
	/// Only the children are deactivated: this object's own renderer stays on, so OnBecameVisible
	/// fires again to bring them back.
	/// </summary>
	private void OnBecameInvisible () {
		foreach (Transform child in transform) child.gameObject.SetActive (false);
	}
}
