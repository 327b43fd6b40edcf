/*
 * Flies a helicopter that hovers at a set height beside and behind the target, eases toward that
 * spot, turns to face it, and tilts its mesh forward while firing. Start finds the target and
 * schedules ChangePos every two seconds, which randomly flips the side offsets so the hover spot
 * jumps around the target. Update drifts the aim point toward the target, and FixedUpdate tilts,
 * fires missiles and the minigun, then moves. ShootMissile sets the shared firing flag read by
 * ShootMinigun and Tilting. Tilting runs first, so it uses the flag from the previous physics
 * step. Everything pauses while GameManager's helicopters flag is off or bump is set.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Helicopter : MonoBehaviour
{
    public float xOffset = 5f;
    public float zOffset = 5f;
    Vector3 velocity = Vector3.zero;
    public float followTime = 1.5f;
    public float height = 7f;

    public GunControl gunCtrl;
    public Transform target;
    private Vector3 startPos;
    public Transform myMesh;
    public int missileWave = 8;        //change this to program helicopters attack
    public GameObject missile;
    float lastAim;
    public float aimRate = 0.4f;
    float lastShot;
    public float fireRate = 0.3f;
    public float shootDist = 10f;
    public bool firing;
    public float unsharpFactor = 0.5f;
    public int missileCount = 10;
    private float tiltSpeed = 1f;
    private float dist;
    private float tiltAngle = 26f;

    private Vector3 wantedPos;
    Vector3 dir;
    Vector3 aim;

    bool close;
    Rigidbody rb;
    bool bump;
    private Vector3 myVelocity;
    private Vector3 prevPos;

    private float tilttaus;


    void Start()
    {
        startPos = transform.position;

        if (!rb)
        {
            rb = GetComponent<Rigidbody>();
        }
        if (!target)
        {
            if (GameObject.FindWithTag("Player") != null)
            {
                target = GameObject.FindWithTag("Player").transform;

            }
            else
            {
                Debug.Log("helicopter has no target goddamnit!");
            }
        }
        if (target != null)
        {
            dir = target.forward;
            dir.Normalize();
        }



        // in every 2s change position offset
        InvokeRepeating("ChangePos", 2f, 2f);
    }

    void FindTarget()
    {
        // if player(target) missing, take the player from the game manager
        if (GameManager.Instance.playerTransform != null)
        {
            target = GameManager.Instance.playerTransform;
        }
        else
        {
            Debug.Log("--- heli target missing ----");
        }
    }

    void ChangePos()
    {
        // InvokeRepeating keeps calling this, so these early returns hold the offsets fixed while
        // helicopters are off or bump is set.
        if (!GameManager.Instance.helicopters)
        {
            return;
        }
        if (bump)
        {
            return;
        }
        // Random.value lies in [0, 1], so the X offset flips on about 60% of calls and the Z
        // offset on about 40%.
        if (Random.value > 0.4f)
        {
            xOffset = xOffset * -1;
        }
        if (Random.value > 0.6f)
        {
            zOffset = zOffset * -1;
        }
    }

    void Update()
    {
        if (!GameManager.Instance.helicopters)
        {
            return;
        }
        if (bump)
        {
            // no actions if bump
            return;
        }
        if (!target)
        {
            FindTarget();
            return;
        }

        // At 60 fps the factor is about 0.013, so aim closes roughly 1.3% of its gap per frame.
        // Aim overwrites it with a jittered point every aimRate seconds.
        aim = Vector3.Lerp(aim, target.position, Time.deltaTime * 0.8f);

    }

    void FixedUpdate()
    {
        if (!GameManager.Instance.helicopters)
        {
            return;
        }
        if (bump)
        {
            return;
        }

        Tilting();

        if (!GameManager.Instance.gameOver && target != null)
        {
            ShootMissile();
            ShootMinigun();
        }

        Move();
    }


    void ShootMissile()
    {
        if (!target)
        {
            return;
        }
        // Squared distance is compared with shootDist squared, which avoids a square root. With
        // shootDist 10, firing starts inside a squared distance of 100, that is, within 10 units.
        dist = (target.position - transform.position).sqrMagnitude;

        if (dist < (shootDist * shootDist) && dist > -(shootDist * shootDist))
        {
            firing = true;
        }
        else firing = false;

        // Aim runs even when out of range, so the aim point stays current for the next time firing
        // turns on.
        Aim();

        if (firing)
        {
            Fire();
        }
    }

    void ShootMinigun()
    {
        if (!target)
        {
            return;
        }
        Vector3 aimVector;
        if (gunCtrl && firing)
        {
            gunCtrl.aimX = 1;
            gunCtrl.aimY = 1;

            // The direction runs from the helicopter to the jittered aim point and is handed to
            // gunCtrl, while aimX and aimY are set to 1 when firing and 0 otherwise.
            aimVector = (aim - transform.position).normalized;
            gunCtrl.relativePos = aimVector;
        }
        else if (gunCtrl)
        {
            gunCtrl.aimX = 0;
            gunCtrl.aimY = 0;
        }
    }

    void Aim()
    {
        if (Time.time > aimRate + lastAim)
        {
            // Each of X and Z gets its own offset in [-unsharpFactor, unsharpFactor]. With 0.5,
            // the aim lands up to half a unit off per axis, while Y stays exact.
            aim = target.position + new Vector3(Random.Range(-unsharpFactor, unsharpFactor), 0f, Random.Range(-unsharpFactor, unsharpFactor));
            lastAim = Time.time;
        }
    }

    void Fire()
    {
        // Missiles start only from wave missileWave onward. With the default of 8, waves below 8
        // return here.
        if (GameManager.Instance.currentWave < missileWave)
        {
            return;
        }

        // fireRate is a cooldown in seconds, so 0.3 allows about three missiles a second. Each
        // missile spawns two units below the helicopter with its rotation.
        if (Time.time > fireRate + lastShot)
        {
            // Fire the missile with the projectile prefab
            Instantiate(missile, this.transform.position - Vector3.up * 2, this.transform.rotation);

            lastShot = Time.time;

            // The count is clamped so it never drops below zero.
            missileCount--;
            if (missileCount < 0)
            {
                missileCount = 0;
            }
        }

    }

    void Move()
    {

        // move in defined height and behind the target.
        // raycast downwards, if distance<height then raise the wanted position
        if (bump)
        {
            // nothing to do if we hit something..
            return;
        }
        if (target == null)
        {
            Debug.Log("helitarget missing");
            if (GameObject.FindWithTag("Player") == null) return;
            target = GameObject.FindWithTag("Player").transform;
        }
        dir = target.position + (Vector3.up * height) - this.transform.position;

        // While the player is on the safezone, wantedPos keeps its last value, so the helicopter
        // keeps heading for the old spot.
        if (!GameManager.Instance.playerOnSafezone)
        {
            // Example: the target is at the origin facing +Z, the offsets are 5 and 5, and the
            // height is 7. That gives a wanted position of (-5, 7, -5), behind and to the left.
            wantedPos = (target.position + (Vector3.up * height)) - target.transform.right * xOffset - target.transform.forward * zOffset;
        }

        RaycastHit hit;
        float distance = 0;
        // A ray of up to 100 units is cast straight down. If the ground is closer than height, the
        // goal rises one unit. Since wantedPos is not rebuilt on the safezone, the rise adds up
        // each step there.
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 100))
        {
            distance = hit.distance;
            if (distance < height)
            {
                wantedPos += Vector3.up;
            }
        }


        // smooth move towards the wanted position
        transform.position = Vector3.SmoothDamp(transform.position, wantedPos, ref velocity, followTime);

        // This vector points from the new position back to the previous one.
        myVelocity = (prevPos - transform.position).normalized;
        prevPos = transform.position;

        // rotation code
        Vector3 wantedDir = target.position - transform.position;
        // Y is zeroed so the helicopter only yaws toward the target and never pitches from this
        // rotation.
        wantedDir.y = 0;
        Quaternion rotation = Quaternion.LookRotation(wantedDir);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 3.4f * Time.deltaTime);
    }

    public void Tilting()
    {
        // The mesh tilts to tiltAngle (26°) about X while firing and returns level otherwise. It
        // eases each step by fixedDeltaTime × tiltSpeed, which is 2% of the remaining angle at a
        // 0.02 s step.
        if (firing)
        {
            tilttaus = 1.0f;
        }

        else

            tilttaus = 0.0f;

        float tiltAroundX = tilttaus * tiltAngle;

        Quaternion newRotation = Quaternion.Euler(tiltAroundX, 0, 0);

        if (this.myMesh)
        {
            myMesh.localRotation = Quaternion.Slerp(myMesh.localRotation, newRotation, Time.fixedDeltaTime * tiltSpeed);
        }
    }

}
