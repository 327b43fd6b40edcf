using UnityEngine;

public class VisibilityCheck : MonoBehaviour { //disable self in child objects when not visible

	private void OnBecameVisible () {
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Deactivating the object stops its renderer, so OnBecameVisible may not fire again to bring
	/// it back.
	/// </summary>
	private void OnBecameInvisible () {
		gameObject.SetActive (false);
	}
}
