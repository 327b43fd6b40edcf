// Stand-in for iTween: a Catmull-Rom spline through path nodes (points, length, debug lines) and MoveTo along a path.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	// Samples per segment for PathLength and DrawPath.
	const int SamplesPerSegment = 20;

	// The running MoveTo: its path, its length in seconds of scaled time, and the time spent.
	Vector3[] movePath;
	float moveTime;
	float elapsed;

	public static float PathLength(Transform[] path) {
		Vector3[] nodes = Positions(path);
		float length = 0f;
		Vector3 previous = PointOnPath(nodes, 0f);
		int samples = SamplesPerSegment * Math.Max(nodes.Length - 1, 1);
		for (int i = 1; i <= samples; i++) {
			Vector3 point = PointOnPath(nodes, (float)i / samples);
			length += Vector3.Distance(previous, point);
			previous = point;
		}
		return length;
	}

	public static Vector3 PointOnPath(Transform[] path, float percent) {
		return PointOnPath(Positions(path), percent);
	}

	public static void DrawPath(Transform[] path, Color color) {
		Vector3[] nodes = Positions(path);
		if (nodes.Length < 2) return;
		Vector3 previous = PointOnPath(nodes, 0f);
		int samples = SamplesPerSegment * (nodes.Length - 1);
		for (int i = 1; i <= samples; i++) {
			Vector3 point = PointOnPath(nodes, (float)i / samples);
			Debug.DrawLine(previous, point, color);
			previous = point;
		}
	}

	// Pairs the arguments as key, value, key, value...
	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// "path": Vector3[] or Transform[] nodes; "time": seconds of scaled time (default 1).
	// Adds an iTween to the object that moves it along the spline and removes itself on arrival.
	public static void MoveTo(GameObject target, Hashtable args) {
		object pathArg = args["path"];
		Vector3[] nodes = pathArg is Transform[] ? Positions((Transform[])pathArg) : pathArg as Vector3[];
		iTween tween = target.AddComponent<iTween>();
		tween.movePath = nodes;
		tween.moveTime = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.elapsed = 0f;
	}

	void Update() {
		if (movePath == null) return;
		elapsed += Time.deltaTime;
		// The small margin absorbs float rounding in the summed frame times, so a 3 s move at
		// 0.02 s a frame arrives in frame 150, not 151.
		if (elapsed >= moveTime - 0.0001f) {
			transform.position = movePath[movePath.Length - 1];
			movePath = null;
			Destroy(this);
			return;
		}
		transform.position = PointOnPath(movePath, elapsed / moveTime);
	}

	static Vector3[] Positions(Transform[] path) {
		Vector3[] nodes = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++) nodes[i] = path[i].position;
		return nodes;
	}

	// The percent runs evenly over the segments (each node to node stretch gets the same share),
	// clamped to the first and last node. The ends are mirrored so the spline starts and ends on
	// the first and last node.
	static Vector3 PointOnPath(Vector3[] nodes, float percent) {
		int count = nodes.Length;
		if (count == 0) return Vector3.zero;
		if (count == 1 || percent <= 0f) return nodes[0];
		if (percent >= 1f) return nodes[count - 1];

		int segments = count - 1;
		float u = percent * segments;
		int i = Math.Min((int)Math.Floor(u), segments - 1);
		float t = u - i;

		Vector3 p1 = nodes[i];
		Vector3 p2 = nodes[i + 1];
		Vector3 p0 = i > 0 ? nodes[i - 1] : p1 + (p1 - p2);
		Vector3 p3 = i + 2 < count ? nodes[i + 2] : p2 + (p2 - p1);
		return CatmullRom(p0, p1, p2, p3, t);
	}

	// The point at t in [0,1] between p1 and p2 of a uniform Catmull-Rom spline.
	static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
		float t2 = t * t;
		float t3 = t2 * t;
		Vector3 a = p1 * 2f;
		Vector3 b = (p2 - p0) * t;
		Vector3 c = (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2;
		Vector3 d = (p1 * 3f - p0 - p2 * 3f + p3) * t3;
		return (a + b + c + d) * 0.5f;
	}
}
