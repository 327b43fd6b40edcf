/*
 * Spawns a random group of 2 to 5 robbers around this object each time it is enabled, worth 40
 * apiece, with this transform as their master. When the player enters its trigger the robbers are
 * sent to the player's car one after another, and leaving sends them back. Pick counts robbers
 * reporting in; once all have, HeistDone starts the getaway and asks the parent for Cooldown. If
 * GameManager reports the player car populated first, CancelHeist removes the robbers and asks for
 * SilentCooldown; both paths send Destroy to this object.
 */
using UnityEngine;
using System.Collections;
using System;

// robber booty
public class MoneyBag : MonoBehaviour
{
    private GameObject myParent;

    public GameObject robber;
    private GameObject[] robbers;
    private int robbersPicked;
    private GameObject player;
    private bool heistDone;
    private bool cancelled;
    public bool multiplier;

    private int value = 40;
    public float heightOffset = 3;
    private float area = 2.7f;
    private int robberCount = 4;

    private void OnEnable()
    {
        cancelled = false;
        heistDone = false;
        // Integer Random.Range excludes the upper bound, giving 2 to 5 robbers; e.g. 3 robbers
        // make value 120.
        robberCount = UnityEngine.Random.Range(2, 6);
        value = 40 * robberCount;

        robbers = new GameObject[robberCount];

        if (GameObject.FindWithTag("Player") != null)
        {
            player = GameObject.FindWithTag("Player");
        }
        else
        {
            MyDebug.Log("--- no player found ---");
        }

        robbersPicked = 0;
        for (int i = 0; i < robberCount; i++)
        {
            // Each robber starts up to area units off along the local right and forward axes and
            // heightOffset above, turned to a random heading.
            GameObject NewRobber = Instantiate(robber, transform.position + (transform.right * UnityEngine.Random.Range(-area, area)) + (transform.forward * UnityEngine.Random.Range(-area, area)) + (Vector3.up * heightOffset), Quaternion.identity);
            NewRobber.transform.Rotate(Vector3.up * UnityEngine.Random.Range(-270, 270f));
            NewRobber.GetComponent<Robber>().SetMaster(transform);
            robbers[i] = NewRobber;
        }

        if (transform.parent != null)
        {
            myParent = transform.parent.gameObject;
        }
    }

    private void Update()
    {
        // Checked every frame so a heist still in progress is called off as soon as the player car
        // is populated; cancelled stops it from repeating.
        if (!heistDone && GameManager.Instance.playerCarPopulated && !cancelled)
        {
            CancelHeist();
        }
    }

    private void Pick()
    {
        robbersPicked++;

        // heistDone keeps extra Pick calls from starting a second getaway.
        if (robbersPicked >= robberCount && !heistDone)
        {
            HeistDone();
        }
    }

    private void CancelHeist()
    {
        if (cancelled)
        {
            return;
        }

        cancelled = true;
        KadotaUkot();

        if (myParent)
        {
            myParent.SendMessage("SilentCooldown");
        }

        gameObject.SendMessage("Destroy", SendMessageOptions.DontRequireReceiver);
    }

    private void KadotaUkot()
    {
        foreach (GameObject robber in robbers)
        {
            // Each robber is deactivated at once, then destroyed.
            robber.SetActive(false);
            Destroy(robber);
        }
    }

    private void HeistDone()
    {
        heistDone = true;
        // Passes the total value and the robber count, since robbers.Length equals robberCount.
        GameManager.Instance.GetawayStart(value, robbers.Length);
        KadotaUkot();

        if (myParent)
        {
            myParent.SendMessage("Cooldown");
        }

        gameObject.SendMessage("Destroy", SendMessageOptions.DontRequireReceiver);
    }

    private IEnumerator WakeUpRobbers()
    {
        for (int i = 0; i < robbers.Length; i++)
        {
            robbers[i].GetComponent<Robber>().GetInTheCar(player);
            // Robbers leave one at a time, 0.02 to 0.21 s apart.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.21f));
        }
    }

    private IEnumerator StopRobbers()
    {
        for (int i = 0; i < robbers.Length; i++)
        {
            robbers[i].GetComponent<Robber>().GetBack();
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.21f));
        }
    }

    // WAKEUP
    private void OnTriggerEnter(Collider other)
    {
        // units dont start if player in the car !!
        if (GameManager.Instance.playerCarPopulated)
        {
            return;
        }

        // Uses the root object's tag, so any child collider of the player's object triggers the
        // robbers.
        if (other.transform.root.gameObject.tag == "Player" && player != null)
        {
            StartCoroutine("WakeUpRobbers");
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // units dont stop 
        if (GameManager.Instance.playerCarPopulated)
        {
            return;
        }

        if (other.transform.root.gameObject.tag == "Player" && player != null)
        {
            StartCoroutine("StopRobbers");
        }
    }
}
