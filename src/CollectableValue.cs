/*
 * A pickup that ignores the player for a short warm-up after each enable, then retags itself as
 * Score on layer 8. When the player's root touches it, it sends PickedMoney with its value and
 * disables itself for reuse.
 */
using UnityEngine;

public class CollectableValue : MonoBehaviour {

    public AudioClip mySfx;
	public int value;
    private float activationTime;
    private bool activated;
    private float warmupTime = 0.8f;

	void Start ()
    {
        // Start runs after the first OnEnable, so only the first warm-up gets this extra 0 to 0.4
        // seconds; value gains an integer from 0 to 4 once.
        activationTime += Random.Range(0f, 0.4f);
        value += Random.Range(0, 5);
	}

    void OnEnable() {
        activated = false;
        gameObject.layer = 0;
        gameObject.tag = "Untagged";
        activationTime = warmupTime + Time.time;
    }
    void Update() {
        if (Time.time > activationTime)
        {
            Activate();
        }
    }
    void Activate()
    {
        if (activated)
        {
            return;
        }
        activated = true;
        gameObject.tag = "Score";
        gameObject.layer = 8;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!activated)
        {
            return;
        }
        if(collision.transform.root.gameObject.tag == "Player")
        {
            collision.transform.root.gameObject.SendMessage("PickedMoney", value, SendMessageOptions.DontRequireReceiver);
            if (mySfx)
            {
                SoundManager.Instance.RandomizeSfx(mySfx, mySfx);
            }
            gameObject.SetActive(false);
        }
    }
}
