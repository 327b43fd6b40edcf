/*
 * Keeps a spawn point hovering near the player. On a timer, ChangePos measures the distance to the
 * player and to the nearest enemy spawn point, and jumps back to the player's recent position if
 * either rule fails. It leaves distanceOK and ready set for that tick. AllClear, called by other
 * code, pairs the last ready value with a live overlap check around the point.
 */
using UnityEngine;

public class ChaseSpawnpoint : MonoBehaviour {

    public float currentDistance;
    public bool distanceOK;
    private Renderer rendi;
    public CurrentVisibility currVis;
    public bool ready;
    private bool randomize = true;
    public float frequency = 0.8f;
    private float minDistance = 40f;
    private float maxDistance = 120f;
    public bool checkVisibility = true;
    public bool doDebug;
    public TextMesh debugTM;

    void Start()
    {
        rendi = GetComponent<Renderer>();
        if (rendi)
        {
            // Hides the marker; it only gets a colour again when doDebug is on.
            rendi.material.color = Color.clear;
        }

        // Spreads the timers of spawn points apart: 0.8 plus up to ±0.4 gives 0.4 to 1.2, then
        // clamped, so 0.8 + 0.3 = 1.1 becomes 0.75.
        frequency += Random.Range(-0.4f, 0.4f);
        frequency = Mathf.Clamp(frequency, 0.15f, 0.75f);

        InvokeRepeating("ChangePos", frequency, frequency);

    }
    void ChangePos()
    {
        if (GameManager.Instance == null || GameManager.Instance.playerTransform == null)
        {
            MyDebug.Log("Spawnpoint cancelling..");
            return;

        }
        if (doDebug && debugTM)
        {
            debugTM.text = string.Empty;
        }
        currentDistance = (GameManager.Instance.playerTransform.position - transform.position).magnitude;

        float nearestSpawnp = GameManager.Instance.closestEnemySpawnpointDist(transform);

        // Both distance bounds are strict, so exactly 40 or 120 fails.
        if (currentDistance > minDistance && currentDistance < maxDistance && nearestSpawnp > 10f)
        {
            distanceOK = true;
        }
        else {
            distanceOK = false;
        }
        if (distanceOK)
        {
            if (doDebug && debugTM)
            {
                debugTM.text = Mathf.Round(currentDistance) + "M";
            }
            if (doDebug && rendi)
            {
                rendi.material.color = Color.green;
            }
        }
        else {
            if (doDebug && rendi)
            {
                rendi.material.color = Color.red;
            }
            // After this jump distanceOK stays false until the next tick measures again, so the
            // point is never ready right after moving.
            transform.position = GameManager.Instance.getPlayerRecentPos();
            transform.rotation = GameManager.Instance.playerTransform.rotation;
        }
        if (checkVisibility)
        {
            if (distanceOK && !currVis.isVisible)
            {
                ready = true;
            }
            else {
                ready = false;
            }
        }
        else {
            if (distanceOK)
            {
                ready = true;
            }
            else {
                ready = false;
            }
        }
    }

    public bool Waiting()
    {
        bool retu = true;
        // Radius 8; the loop keeps going after a hit, so it logs once per blocking collider.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 8);
        int i = 0;
        while (i < hitColliders.Length)
        {
            if (hitColliders[i].transform.root.gameObject.tag == "Enemy" || hitColliders[i].transform.root.gameObject.tag == "Civilian" || hitColliders[i].transform.root.gameObject.tag == "Player")
            {
                Debug.Log("Spawn area not clear, abort.");
                retu = false;
            }
            i++;
        }
        return retu;
    }
    public bool AllClear()
    {
        // ready is checked first, so the physics query only runs when the last tick passed.
        if (ready && Waiting())
        {
            return true;
        }
        else {
            return false;
        }
    }
}
