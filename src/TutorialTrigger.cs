using UnityEngine;

public class TutorialTrigger : MonoBehaviour {

	bool triggered = false;

	//if not spesific index.. just go with +1 method.
	public bool spesificPhase = false;

	public int myIndex;
	public string myTitle = "COP IS REACHING YOU";
	public string mySubtitle = "Aim and shoot with [Right Stick]";

	void Awake(){
		//jos jotain rendererii on niin pois..
		if (GetComponent<Renderer> () != null) {
			GetComponent<Renderer> ().enabled = false;
		}
	}
	
	void OnTriggerEnter(Collider other){
		//jos jo triggeröity ei uudestaan..

		if (triggered) {
			//noop
		} else if(Tutoriaali.Instance == null){
			//noop
		} else if(other.transform.root.gameObject.tag == "Player" || other.gameObject.tag == "Player"){

			if(!spesificPhase){

				triggered = true;

//seuraava phase..
				Tutoriaali.Instance.NextPhase();
			}else{
				triggered = true;

				Tutoriaali.Instance.SetPhase(myTitle,mySubtitle);
			}


			// Destroying the object, together with the triggered flag, makes each trigger fire
			// only once.
			Destroy(this.gameObject);
		}
		

	}
}
