using UnityEngine;

public class navigaattori : MonoBehaviour { //old script

	public UnityEngine.AI.NavMeshAgent navigator;
	public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Resets the destination every frame so the agent follows a moving target.
		navigator.SetDestination(target.position);
	}
}
