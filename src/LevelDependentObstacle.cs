/*
 * Toggles an obstacle's collider, renderer and carving nav-mesh obstacle as one unit. It starts
 * hidden, or shown when remove is set, and a once-per-second poll flips it to the other state when
 * its condition is met. The condition is either GameManager reporting all bags collected or the
 * wave count passing minimumLevel. After the flip the component removes itself.
 */
using UnityEngine;

using UnityEngine.UI;






[RequireComponent (typeof(Collider))]

[RequireComponent (typeof(Renderer))]

[RequireComponent (typeof(UnityEngine.AI.NavMeshObstacle))]

public class LevelDependentObstacle : MonoBehaviour {

	public int minimumLevel = 2;

	public bool allBagsCollected;



	Collider colli;

	Renderer rendi;

	UnityEngine.AI.NavMeshObstacle navObstacle;

	

	public bool remove;

	void Start(){

		colli = GetComponent<Collider>();

		rendi = GetComponent<Renderer>();

		navObstacle = GetComponent<UnityEngine.AI.NavMeshObstacle>();

		// Carving makes the enabled obstacle cut a hole in the nav mesh so agents path around it.
		navObstacle.carving = true;



		if(!remove){

			Disable();

		}else{

			Enable();

		}

		InvokeRepeating("MyUpdate", 1f, 1f);

	}

	void MyUpdate(){
		// This flag switches the trigger from the wave count to bag collection; the wave rule is
		// not checked while it is set.
		if(allBagsCollected){
			if(GameManager.Instance.AllBagsCollected()){
				if(!remove){

					Enable();

				}else{

					Disable();

				}
				Destroy();
			}
		}else if(GameManager.Instance.currentWave >= minimumLevel + 1){

			if(!remove){

				Enable();

			}else{

				Disable();

			}
			Destroy();
		}

	}

	void Disable(){

		colli.enabled = false;

		rendi.enabled = false;

		navObstacle.enabled = false;

	}



	void Enable(){

		colli.enabled = true;

		rendi.enabled = true;

		navObstacle.enabled = true;

	}



	void Destroy(){
		// CancelInvoke stops the poll and Destroy(this) removes only this component, so the
		// collider, renderer and obstacle keep the state just set.
		CancelInvoke();
		Destroy(this);
	}

}
