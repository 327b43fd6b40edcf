/*
 * Once the minimum money is collected, a player root that enters this trigger is aimed at the next
 * waypoint and its autopilot is started.
 */
using UnityEngine;

public class AutoPilotWaypoint : MonoBehaviour
{
	public Transform nextWaypoint;
	void OnTriggerEnter(Collider other)
	{
		if(!GameManager.Instance.minMoneyCollected)return;
			if(other.transform.root.gameObject.tag=="Player")
			{
				other.transform.root.gameObject.GetComponent<PC>().TargetAutopilot(nextWaypoint.position);
				other.transform.root.gameObject.GetComponent<PC>().InitiateAutopilot();
			}
	}
}
