using UnityEngine;
/// <summary>
/// Find me, take me to safezone.
/// </summary>
public class Robber : MonoBehaviour {
    public LayerMask layerMask;
    public AudioClip gotInCarSFX;

    public string idleAnim = "driver_idle";
    public string runAnim = "driver_run";
    public string walkAnim = "driver_walk";

    public Animation anim;
    bool moving;
    public bool gotInTheCar;
    Transform target;
    Quaternion startRot;
    Vector3 targetPos = Vector3.zero;
    Vector3 startPos = Vector3.zero;
    float initSpeed;
    float speed = 18.0f;
    float walkSpeed = 4.5f;
    public Rigidbody rb;
    public Transform myMaster;
    public ParticleSystem particles;
    bool reachDestination;
    float fallTime;
    float prevYPos;
    float fleeTime;
    bool fleeing;

    public bool independent;
    public string mySpeech = "YOU FOUND ME.\nTAKE ME OUT OF THE CITY.";//this will get shouted because we found the guy

    /// <summary>
    /// Runs on every reactivation. The current position and rotation become home, and the run speed
    /// is rolled again.
    /// </summary>
    void OnEnable() {

        //after this script first runs, always reset
        if (!fleeing) {
            moving = false;
        }

        anim[runAnim].speed = UnityEngine.Random.Range(1.0f, 1.99f);
        startPos = transform.position;
        startRot = transform.rotation;
    }

    public void SetMaster(Transform setMe) {
        myMaster = setMe;
    }

    // Use this for initialization
    void Start() {
        // initSpeed keeps the top run speed of 18. Speed starts at 1 and eases up toward it.
        initSpeed = speed;
        speed = 1.0f;

        if (!rb) {
            rb = GetComponent<Rigidbody>();
        }

        if (!anim) {
            Debug.Log("ANIMATION MISSING");
        }

        anim.Play(idleAnim);
    }

    // Update is called once per frame
    void Update() {
        // Only counts when below -60 and still dropping. fallTime never resets, so 5 s of such
        // frames in total deactivate him.
        if (transform.position.y < -60.0f) {
            if (transform.position.y < prevYPos) {
                MyDebug.Log("robber freefalling at " + transform.position);
                fallTime += Time.deltaTime;
                if (fallTime > 5.0f) {

                    gameObject.SetActive(false);
                }
            }
        }
        prevYPos = transform.position.y;

        
        if (fleeing) {
            fleeTime += Time.deltaTime;
        }
        else {
            fleeTime = 0.0f;
        }
        // A flee lasts at most 3.6 s. The timer resets on any frame he is not fleeing.
        if (fleeTime > 3.6f) {
            Deactivate();
        }
    }

    void FixedUpdate() {
        // He moves only when moving is set and the destination is not reached. On game over he
        // freezes in idle.
        if (moving && anim && !reachDestination) {


            if (GameManager.Instance.gameOver) {
                anim.CrossFade(idleAnim, 0.2f);
                speed = 0.0f;
                return;
            }

            //movement
            if (target != null) {
                targetPos = target.position;

            }
            else {
                targetPos = startPos;
            }
            // When fleeing with no escape zone, the point 5 units ahead keeps him running
            // straight.
            if (fleeing && target == null) {
                targetPos = transform.position + transform.forward * 5.0f;
            }

            // y is flattened so the facing stays horizontal and the arrival check measures ground
            // distance.
            targetPos.y = transform.position.y;
            //dont move along y dimension
            Vector3 diff = (targetPos) - transform.position;
            transform.rotation = Quaternion.LookRotation(diff.normalized, Vector3.up);
            //player car missing, move slowly
            if (target != null || fleeing) {
                // Eases toward 18. From speed 1 with a 0.02 s step the factor is 0.06, giving
                // about 2.02.
                speed = Mathf.Lerp(speed, initSpeed, Time.deltaTime * 3.0f);
                anim.CrossFade(runAnim, 0.2f);
            }
            else {
                // Walking home uses a fixed 4.5 instead of easing.
                speed = walkSpeed;
                anim.CrossFade(walkAnim, 0.2f);
            }

            rb.MovePosition(transform.position + transform.forward * Time.deltaTime * speed);

            // The arrival check is skipped while fleeing. A flee ends only through the timer,
            // going off screen, or GetInTheCar.
            if (!fleeing) {
                if ((targetPos - transform.position).magnitude < 1.7f) {
                    reachDestination = true;

                    //got early to the car
                    if (target != null) {
                        GotInTheCar();
                    }
                    //got back to start pos
                    else {
                        StopRightThere();

                    }
                }
            }
        }
    }

    /// <summary>
    /// Snaps back to the rotation captured in OnEnable.
    /// </summary>
    public void StopRightThere() {
        moving = false;
        transform.rotation = startRot;

        anim.CrossFade(idleAnim, 0.2f);
    }


    /// <summary>
    /// Player got near, start approaching him
    /// </summary>
    /// <param name="player"></param>
    public void GetInTheCar(GameObject player) {
        // Repeat calls are ignored while heading to a target. A robber walking home has no target
        // and can be called again.
        if (moving && target != null) {
            //already doing stuff
            return;
        }

        //we got him
        fleeing = false;
        // An existing target is kept. The player is used only when there is none.
        if (!target) {
            target = player.transform;
        }
        moving = true;
        reachDestination = false; //if target is periodically switched this is set to true because he dont reach position at swithc, but this doesnt kick in
        //blurt some particles
        if (particles) {
            // The int Range gives 1 or 2 particles.
            particles.Emit(UnityEngine.Random.Range(1, 3));
        }
    }

    /// <summary>
    /// Player done something, dont back this guy
    /// </summary>
    public void GetBack() {
        // With no target, FixedUpdate walks him back to his start position.
        target = null;
        reachDestination = false;
        fleeing = false;
    }

    void GotInTheCar() {
        gotInTheCar = true;

        fleeing = false;

        //play sound
        if (gotInCarSFX) {
            SoundManager.Instance.PlaySingle(gotInCarSFX);
        }

        //inform master
        if (myMaster != null) {
            // SendMessage without options expects a Pick receiver on the master.
            myMaster.SendMessage("Pick");
        }
        //particles
        target.gameObject.SendMessage("JustParticles", SendMessageOptions.DontRequireReceiver);

        // Code after SetActive(false) still runs within this call.
        gameObject.SetActive(false);

        if (independent) {
            ChallengeManager.Instance.Shout(mySpeech);
            SoundManager.Instance.GetawaySpeech(0);
            GameManager.Instance.SecretFound();
        }
    }

    /// <summary>
    /// Player got in the car, but you didnt pick it before he stole it. FIND IT.
    /// </summary>
    /// <param name="player"></param>
    public void Flee(GameObject player) {

        //get to safezone, so player cant get near and try to abuse the situation..

        fleeing = true;
        // Searches 60 units on layerMask, triggers included. The last escape zone found wins. If
        // none is found the target stays as it was.
        Collider[] cols = Physics.OverlapSphere(transform.position, 60.0f, layerMask, QueryTriggerInteraction.Collide);
        for (int i = 0; i < cols.Length; i++) {
            if (cols[i].gameObject.tag == "RobberEscapeZone") {
                target = cols[i].transform;
            }
        }
        moving = true;

        reachDestination = false;
    }

    void OnTriggerEnter(Collider other) {
        // Only independent robbers react to the player through their own triggers.
        if (!independent) {
            return;
        }
        // Once the car has a passenger, entering or leaving does nothing.
        if ( GameManager.Instance.playerCarPopulated ) {
        }
        else {
           
            if ( other.transform.root.gameObject.tag == "Player" ) {
                GetInTheCar(other.transform.root.gameObject);
            }
        }
    }


   

    void OnTriggerExit(Collider other) {
        if (!independent) {
            return;
        }
        if ( GameManager.Instance.playerCarPopulated ) {
         }
        else {
            if ( other.transform.root.gameObject.tag == "Player" ) {
                GetBack();
            }
        }
    }

    
    void OnBecameInvisible() {
        //called even before he appears first time :/
        if (fleeing) {
            // Only a fleeing robber vanishes when off screen.
            Deactivate();
        }
    }

    void Deactivate() {
        fleeing = false;
        fleeTime = 0.0f;
        gameObject.SetActive(false);
    }
}
