/*
 * Drains the player's money while a chase is on. Start spawns a banknote particle system as a
 * child one unit above the object and calls LoseOne once a second. Each method returns early when
 * no chase is running, the player is in a safe zone, the game is over or money is below one.
 */
using UnityEngine;


public class LoseMoney : MonoBehaviour {
	public GameObject seteliPartikkeli;
	GameObject setelit;
	ParticleSystem particles;

	// Use this for initialization
	void Start () {
		if(seteliPartikkeli){
			setelit = Instantiate(seteliPartikkeli, transform.position+Vector3.up, Quaternion.identity);
			setelit.transform.parent = transform;
			particles = setelit.GetComponent<ParticleSystem>();
		}

		InvokeRepeating("LoseOne", 1f, 1f);
	}

	void JustParticles(){
		if(!GameManager.Instance.getChaseStatus() || GameManager.Instance.playerOnSafezone || GameManager.Instance.gameOver || GameManager.Instance.currentMoney < 1){
			return;
		}
		// Without a particle system nothing is emitted and no money is lost either, since this
		// guard sits before the deduction.
		if(!particles){
			return;
		}
		// Random.Range on ints excludes the upper bound, so 2 to 8 particles are emitted.
		particles.Emit(Random.Range(2,9));
	}
	
	void LoseOne(){
		if(!GameManager.Instance.getChaseStatus() || GameManager.Instance.playerOnSafezone || GameManager.Instance.gameOver || GameManager.Instance.currentMoney < 1){
			return;
		}
		if(!particles){
			return;
		}
		particles.Emit(1);
		GameManager.Instance.MoneyLoss(1);
	}
	
	void LoseSomeMoney(){
		if(!GameManager.Instance.getChaseStatus() || GameManager.Instance.playerOnSafezone || GameManager.Instance.gameOver || GameManager.Instance.currentMoney < 1){
			return;
		}
		if(!particles){
			return;
		}
		particles.Emit(5);
		// Emits five notes and passes 0.05 to percentualMoneyLoss rather than a fixed amount.
		GameManager.Instance.percentualMoneyLoss(0.05f);
	}
}
