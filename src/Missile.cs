/*
 * Launches a projectile that first drops under gravity without thrust, lights its smoke 0.2 s
 * before detonateTime, then accelerates along its forward axis and turns toward the player. Start
 * finds the Player-tagged object and schedules Ignite and Detonate with Invoke; FixedUpdate does
 * nothing until Detonate has run. A collision spawns deathPrefab, unparents the smoke so it is not
 * destroyed with the missile, and destroys the missile.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    public ParticleSystem mySmoke;
    private float initSpeed;
    public float speed = 10;
    public float acceleration = 2;
    public int damage = 1;

    public Rigidbody rb;
    public GameObject deathPrefab;

    private Vector3 targetPos;
    private Transform target;
    public bool homing;
    public float homingSpeed = 0.4f;

    private Quaternion targetRotation;

    private bool detonated;
    public float detonateTime = 0.5f;

    private bool homingActivated;

    private void Start()
    {
        // speed starts at 0 and eases toward the Inspector value once detonated.
        initSpeed = speed;
        speed = 0;
        detonated = false;
        homingActivated = false;

        // off
        ParticleSystemExtension.SetEmissionRate(mySmoke, 0);

        // seek player
        if (GameObject.FindWithTag("Player") != null)
        {
            target = GameObject.FindWithTag("Player").transform;
            targetPos = target.position;
        }
        else
        {
            Debug.Log("missile has no target");
            Destroy(gameObject);
        }

        if (!rb)
        {
            rb = GetComponent<Rigidbody>();
        }

        // start
        rb.useGravity = true;
        // With the default detonateTime of 0.5, Ignite runs at 0.3 s and Detonate at 0.5 s.
        Invoke("Ignite", detonateTime - 0.2f);
        Invoke("Detonate", detonateTime);
    }

    private void Ignite()
    {
        rb.useGravity = false;

        // on
        ParticleSystemExtension.SetEmissionRate(mySmoke, 20);
    }

    private void Detonate()
    {
        detonated = true;
    }

    private void FixedUpdate()
    {
        if (!rb || !detonated)
        {
            return;
        }

        speed = Mathf.Lerp(speed, initSpeed, Time.deltaTime * acceleration);

        if (homing)
        {
            ReTarget();
        }

        // Turning starts only once velocity exceeds 20 and then stays on; without homing,
        // targetPos keeps the player's position from Start.
        if (rb.velocity.magnitude > 20)
        {
            homingActivated = true;
        }

        if (homingActivated)
        {
            RotateTowardsTarget();
        }

        Move();
    }

    private void ReTarget()
    {
        // Aims one unit above the target's pivot.
        targetPos = target.position + Vector3.up;
    }

    private void Move()
    {
        rb.velocity = Vector3.Lerp(rb.velocity, transform.forward * speed, Time.deltaTime * acceleration);
    }

    private void RotateTowardsTarget()
    {
        targetRotation = Quaternion.LookRotation(targetPos - transform.position);
        // homingSpeed * deltaTime is the Slerp fraction, e.g. 0.4 * 0.02 turns 0.008 of the
        // remaining angle per physics step.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, homingSpeed * Time.deltaTime);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (deathPrefab)
        {
            Instantiate(deathPrefab, transform.position, Quaternion.identity);
        }

        // off
        ParticleSystemExtension.SetEmissionRate(mySmoke, 0);

        mySmoke.gameObject.transform.parent = null;
        Destroy(gameObject);
    }
}
