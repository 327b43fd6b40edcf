using UnityEngine;

public class Waypoint : MonoBehaviour { //script placed on each waypoint in the citizenController path (grimy dirt pathing)

	public Transform nextTarget; //next waypoint in the path (can be by-passed with teleport)
	public bool teleport; //next target is reached with a teleport (mostly for cross-map paths to save time from crossing whole map)
	int debugCount; //debug stuff
	[SerializeField] private GameObject lastVisitor; //last thing in the waypoint trigger was this
	[SerializeField] private float lastVisitTime; //last time something was in the waypoint trigger
	private float visitDelay = 2f; //citizens shouldnt pass through the waypoint too often

	private float radius = 5f; //to find citizens in the area and give them route instructions, radius 5 is usually accurate for most scales, also waypoint can be checked from scale
	public bool someoneHereRightNow; //something for future..

	// Use this for initialization
	void Start () { //init trigger
		// Search radius follows the waypoint's x scale, replacing the 5 default.
		radius = transform.localScale.x; //radius equal to trigger collider size
		lastVisitor = null; //not other visits has been done
		// Polls every 0.2 seconds with an overlap sphere; no collider trigger callback is used.
		InvokeRepeating ("MyTriggerEnter", 0f, 0.2f); //periodically look for citizens in the area
	}
	
	public void SetNextTarget(GameObject seuraava, bool useTeleport){ //citizens are provided with the next waypoint
		nextTarget = seuraava.transform;
		teleport = useTeleport;
	}
	
	/// <summary>
	/// Does nothing until a next target is set.
	/// </summary>
	private void MyTriggerEnter () { //find citizens in the trigger radius and pass a waypoint along with 'teleport' onto them
		if(!nextTarget){
			MyDebug.Log("nextTarget missing on "+gameObject.name);
			return;
		}
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius); //locate all colliders in this area
			for (int i = 0; i < hitColliders.Length; i++) { //for all colliders in the overlap sphere
			if (hitColliders[i].gameObject.transform.root.tag=="Civilian") { //only citizens
					// Re-detecting the last visitor within 2 seconds returns from the whole scan,
					// so other civilians in range wait for the next poll.
					if (lastVisitor == hitColliders[i].gameObject.transform.root.gameObject
					    && Time.time - lastVisitTime < visitDelay) { //visits are delayed
							return;
					}
				lastVisitTime = Time.time;
				lastVisitor = hitColliders[i].gameObject.transform.root.gameObject;
				debugCount+=1;
				if(teleport){
				// Every collider root tagged Civilian is expected to carry an NPC component.
				hitColliders[i].gameObject.transform.root.gameObject.GetComponent<NPC>().TeleportTarget(nextTarget);
				}else{
				hitColliders[i].gameObject.transform.root.gameObject.GetComponent<NPC>().ChangeTarget(nextTarget);
				}
			}
		}
	}
}
