/*
 * At startup, sends an Alert message to each collider on layer 12, triggers included, within 20
 * units that is tagged Civilian or Enemy.
 */
using UnityEngine;

public class Alert : MonoBehaviour 
{
float radius=20;

void Start () 
	{
	Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius,(1<<12), QueryTriggerInteraction.Collide);
 
	foreach (Collider col in hitColliders) 
	if(col.gameObject.tag=="Civilian"||col.gameObject.tag=="Enemy"){
	col.gameObject.SendMessage("Alert");
	}
}
}
