using UnityEngine;
//use colliders to check 
/// <summary>
/// When enemies are nearby, the catch meter starts ticking, 
/// and if player doesnt get far enough in time, he gets caught
/// </summary>
public class PoliceArrest : MonoBehaviour 
{
    public bool enemiesNearNow;
    public bool enemiesNearLastTime;
    private GameObject arrestPrefab;
    public GameObject arrestSymbol;
    public float radius = 3.0f;
    public float minSpeed = 25.0f;
    public float frequency = 1.0f;
   
	void Start () {
        arrestPrefab = Instantiate(arrestSymbol, transform.position, Quaternion.identity);
        arrestPrefab.transform.parent = transform;
        arrestPrefab.SetActive(false);

        // The nearby check runs every frequency seconds, with the first check after one interval,
        // so the catch meter moves once per check and not once per frame.
        InvokeRepeating("EnemiesNearby", frequency, frequency);
	}
	

	void Update () {

        // Clearing the flag here stops the damage blink as soon as the chase ends or the player
        // reaches a safe zone, without waiting for the next check.
        if (!GameManager.Instance.getChaseStatus() || GameManager.Instance.gameOver || GameManager.Instance.playerOnSafezone)
        {
            enemiesNearNow = false;
            return;
        }
        
        if (!enemiesNearNow)
        {
            return;
        }
        
        GameManager.Instance.BlinkDamage();
    }

    private void EnemiesNearby()
    {
        if (!GameManager.Instance.getChaseStatus() || GameManager.Instance.gameOver || GameManager.Instance.playerOnSafezone)
        {
            enemiesNearNow = false;
            return;
        }

        enemiesNearLastTime = enemiesNearNow; //remember the state of the situation in previous time
        enemiesNearNow = false; //reset for this round

        Collider[] cols = Physics.OverlapSphere(transform.position, radius);
        foreach (Collider col in cols)
        {
            // The root's tag is checked so colliders on child parts of an enemy also count.
            if (col.transform.root.gameObject.tag == "Enemy")
            {
                enemiesNearNow = true;
            }
        }

        if (enemiesNearNow && GameManager.Instance.playerCarPopulated)
        {
            SoundManager.Instance.GetawaySpeech(1);
        }

        // The meter only rises when enemies were found on two checks in a row and player speed is
        // under minSpeed. A single brush or driving faster lowers it by one.
        if (enemiesNearNow && enemiesNearLastTime && GameManager.Instance.playerMagnitude < minSpeed)
        {
            GameManager.Instance.catchMeter ++;

        }
        else //if stop being near, or player goes too fast
        {
            GameManager.Instance.catchMeter --;
        }

        if (GameManager.Instance.catchMeter < 0.0f)
        {
            GameManager.Instance.catchMeter = 0.0f;
        }

        // Arrest happens only when the meter is strictly above the max. With max 5 it takes six
        // rising checks in a row.
        if (GameManager.Instance.catchMeter > GameManager.Instance.catchMeterMax)
        {
            Debug.Log("Its over. Arresting player.");
            GameManager.Instance.GameOver();
        }
    }
}
