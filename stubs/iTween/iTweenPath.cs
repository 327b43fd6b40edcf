// Stand-in for iTween's iTweenPath: a named list of path nodes set in the scene, looked up by name while enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour {
	// The enabled paths, in the order they were enabled.
	static readonly List<iTweenPath> live = new List<iTweenPath>();

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable() {
		if (!live.Contains(this)) live.Add(this);
	}

	void OnDisable() {
		live.Remove(this);
	}

	// The nodes of the most recently enabled live path with this name (exact match), or null.
	public static Vector3[] GetPath(string name) {
		for (int i = live.Count - 1; i >= 0; i--) {
			iTweenPath path = live[i];
			if (path.pathName == name) {
				return path.nodes.ToArray();
			}
		}
		Debug.Log("iTweenPath: no path named \"" + name + "\" is in the scene.");
		return null;
	}
}
