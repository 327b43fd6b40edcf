/*
 * Deactivates its own GameObject when Start runs.
 */
using UnityEngine;

public class DebugEditorOnly : MonoBehaviour {
    
	void Start () {
        gameObject.SetActive(false);
	
	}
}
