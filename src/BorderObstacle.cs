/*
 * Pulls the player back toward its entry point while it stays in this trigger, with pull strength
 * ramping from a tenth of force up to force, and moves the snowdust effect onto the player on
 * entry and back on exit.
 */
using UnityEngine;

public class BorderObstacle:MonoBehaviour{
public GameObject player;
public Rigidbody playerRb;
public Vector3 enterPoint;
float initForce=2;
public float force=2,repel=50,rotForce=0.4f,playerSpentTimeInTrigger;
public Transform snowdust;
Vector3 exitDirection;

void Start(){
initForce=force;
// With the default force of 2, the pull starts at 0.2.
force=initForce*0.1f;
}

void Update(){

}

void OnTriggerEnter(Collider other){
// The timer resets for any collider that enters, not only the player.
playerSpentTimeInTrigger=0;
if(other.transform.root.gameObject.tag=="Player"){
player=other.transform.root.gameObject;
playerRb=player.GetComponent<Rigidbody>();
enterPoint=other.transform.root.transform.position;
player.SendMessage("Unground");
// Unparenting first and setting unit scale gives the dust a world scale of 1, which is then kept
// under the new parent.
snowdust.parent=null;
snowdust.localScale=Vector3.one;
snowdust.parent=player.transform;
snowdust.localPosition=Vector3.zero;
}
}

void OnTriggerStay(Collider other){
if(player!=null&&other.transform.root.gameObject==player){
// Each frame closes deltaTime*initForce of the gap, so with initForce 2 at 60 fps the pull moves
// from 0.2 about 3% of the way toward 2.
force=Mathf.Lerp(force,initForce,Time.deltaTime*initForce);
playerSpentTimeInTrigger+=Time.deltaTime;
// Within 1 unit of the entry point no pull is applied.
if((enterPoint-player.transform.position).magnitude<1)return;
exitDirection=(enterPoint-player.transform.position).normalized*repel;
playerRb.velocity=Vector3.Lerp(playerRb.velocity,exitDirection,Time.deltaTime*force);
playerRb.angularVelocity=Vector3.Lerp(playerRb.angularVelocity,exitDirection,Time.deltaTime*rotForce);
}
}

void OnTriggerExit(Collider other){
if(other.transform.root.gameObject.tag=="Player"){
force=initForce*0.1f;
snowdust.parent=null;
snowdust.localScale=Vector3.one;
snowdust.parent=transform;
snowdust.localPosition=Vector3.zero;
}
}
}
