using UnityEngine;

// Marks a menu button whose text colour stays as it is while it is deactivated.
public class GeneralButton : MonoBehaviour {
	public bool deactivated;
}
