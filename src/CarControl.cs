/*
 * Drives a Unity vehicle by writing its Rigidbody velocity and angular velocity directly from the
 * public input fields accel, brake, tmpSteer, boost and handbrake, while WheelColliders supply
 * ground contact, suspension and friction. Update switches the lights, sets engine pitch, adapts
 * turn speed and applies launch-traction effects. FixedUpdate computes the motor value, wheel
 * torque, landing bounces and the grounded state, then calls Rotation and Move. GroundInfo runs on
 * a 0.05 s timer to classify the surface below, and friction is swapped between the Pito, Luisu
 * and LahtoSladitus setups. The crashed flag halts both update loops until Reset, and player cars
 * report speed, boost and mileage to singleton managers.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarControl : MonoBehaviour
{

    /* Skidmark drawing functions */
    public List<SkidmarkerCS> skidit;

    public float acceleration = 1.1f;
    public float deceleration = 0.8f;
    /// <summary>
    /// Entered in km/h, but Awake divides it by 3.6, so at run time it holds m/s (150 becomes about
    /// 41.67) and is compared against Rigidbody speeds.
    /// </summary>
    public float topSpeedKMH = 150f;
    public float suspensionSpring = 35000f;
    public float suspensionDamper = 4500f;
    public float wheelRadius = 0.35f;
    /// <summary>
    /// Compared in GroundInfo with the dot product of world up and the ground normal, which is the
    /// cosine of the slope angle; 0.7 marks about a 46 degree slope.
    /// </summary>
    public float slopeLimit = 0.7f;
    /// <summary>
    /// Vertical speed in m/s. Falling faster than this while ungrounded sets terminalVelocity once,
    /// and any wheel contact after that sends InstaKill.
    /// </summary>
    public float maxDrop = -35f;
    public bool isPlayer;
    [HideInInspector]
    public Vector3 localVelocity;
    [HideInInspector]
    public Vector3 vel;
    /// <summary>
    /// Recounted from zero each FixedUpdate. Landing resets it mid-loop, and a high slope forces it
    /// back to 0.
    /// </summary>
    public int groundedWheels;
    public bool isCivilian;

    [Space(10)]
    [Header("Friction")]
    [Tooltip("Pitokitka, eturenkaat")]
    public float gripSidewaysFront = 1.5f;
    float gripForwardFront = 1;

    [Tooltip("Pitokitka, takarenkaat")]
    float gripForwardRear = 1f;
    public float gripSidewaysRear = 1.4f;

    float currentSpeedKMH;
    public float turnSpeed = 3.5f;
    public float minTurnSpeed = 2;
    public float maxTurnSpeed = 4;
    /// <summary>
    /// Added to turnSpeed in Rotation. It is 2 while the handbrake amplifier is on and decays
    /// toward 0 afterwards.
    /// </summary>
    private float amplifiedTurnSpeed = 1;
    public float maxSteeringAngle;
    [HideInInspector]
    public float velMag;
    float velRecord;

    public List<AxleInfo> axleInfos;             // the information about each individual axle
    public Rigidbody rb;
    public bool grounded;

    public float accel;
    public float brake;
    public bool handbrake;
    public bool steerAmplifier;
    public Renderer[] brakeLights;
    public Renderer[] reverseLights;
    [Space(10)]
    [Header("Boost")]
    public float boostPower = 5f;
    WheelCollider[] frontwheels;
    WheelCollider[] rearwheels;
    /// <summary>
    /// Captured from boostPower in Start. boostPower itself is zeroed whenever boost is not being
    /// spent, so this is the value SpendBoost restores.
    /// </summary>
    float initBoostPower = 5f;
    public ParticleSystem boostParticles;

    [HideInInspector]
    public bool boost;
    /// <summary>
    /// Seconds of boost left. It drains at 1 per second while boosting and refills at
    /// boostRecoverSpeed per second up to maxBoostTime.
    /// </summary>
    float boostTime = 2f;
    public float maxBoostTime = 2f;
    public float boostRecoverSpeed = 1f;


    /// <summary>
    /// Divisor on the target speed in Move. It is 1 normally and creeps toward maxBrakeForce while
    /// braking, so the target shrinks by up to 1/1.2.
    /// </summary>
    float brakeForce = 1f;
    float maxBrakeForce = 1.2f;

    [HideInInspector]
    public float luisuKitka = 0.5f;
    float turnFactor = 1f;

    /// <summary>
    /// Traction multiplier on the motor value in the 0.2 to 1 range. Update eases it down on hard
    /// launches or hard braking and back up otherwise.
    /// </summary>
    [SerializeField]
    float etukitka = 1f;
    [SerializeField]
    LayerMask groundMask = 1 << 15;
    /// <summary>
    /// Set in Move while the handbrake is on to the alignment between the velocity and the facing
    /// direction, clamped to 0.5 to 1; it scales acceleration and triggers tire smoke below 0.75.
    /// </summary>
    float autonkaantokulma = 1f;
    [SerializeField]
    [Space(10)]
    float currentMotor = 0f;
    float motorAudioPitch;

    bool reversing;
    bool braking;
    /// <summary>
    /// Base impulse for landing bounces, scaled by the clamped air time.
    /// </summary>
    int bouncePow = 18500;
    public bool crashed;
    bool lostControl;

    /// <summary>
    /// Counts only while falling faster than 5 m/s and not grounded; any other step resets it to 0.
    /// </summary>
    float airTime;

    public AudioSource motorAudio;
    public float motorPitchVar;
    public bool onKollision;
    float mileage;
    bool offroad;
    bool highslope;
    [SerializeField]
    float currentSlope;
    /// <summary>
    /// Hysteresis timer clamped to 0 to 0.2 s. grounded turns true only at 0.2 and false only at 0,
    /// so brief wheel contact or lift-off does not flip it.
    /// </summary>
    float groundedTime;
    Vector3 eulerAngleVelocity;
    public bool terminalVelocity;
    public float tmpSteer;
    float tmpAccel;
    float refVelo;
    float refVelo2;
    Vector3 com = Vector3.zero;
    Vector3 targetDir = Vector3.zero;
    private Vector3 curVel = Vector3.zero;
    Vector3 velocity;
    bool mileageUpdated;
    /// <summary>
    /// Handbraking sets it to 0.8 every step while held, and FixedUpdate smooths it back to 1 once
    /// released. Move uses it squared for acceleration (0.64 at 0.8) and once for deceleration.
    /// </summary>
    float kassari = 1f;
    public bool underAttack;
    /// <summary>
    /// Absolute game time at which underAttack expires; FixedUpdate clears the flag once Time.time
    /// passes it.
    /// </summary>
    private float underAttackTime;

    /// <summary>
    /// Sets lostControl, which scales the motor value by 0.37 and blocks the steering amplifier.
    /// Nothing in this class clears it except Start.
    /// </summary>
    public void SpikeMat()
    {
        print(gameObject.name + " lost control");
        lostControl = true;
    }


    /// <summary>
    /// Copies the collider's simulated world pose onto its first child so the visible wheel follows
    /// suspension and spin; colliders with no child are skipped.
    /// </summary>
    public void ApplyLocalPositionToVisuals(WheelCollider collider)
    {
        if (collider.transform.childCount == 0)
        {
            return;
        }

        Transform visualWheel = collider.transform.GetChild(0);

        Vector3 position;
        Quaternion rotation;
        collider.GetWorldPose(out position, out rotation);

        visualWheel.transform.position = position;
        visualWheel.transform.rotation = rotation;
    }

    public void Awake()
    {
        // Converts km/h to m/s once per instance. OnEnable and Reset do not redo it, so
        // re-enabling does not divide again.
        topSpeedKMH = topSpeedKMH / 3.6f;

    }

    public void Start()
    {
        // Overrides the serialized mask so the ground raycast always hits layer 15 only.
        groundMask = 1 << 15;
        mileageUpdated = false;
        lostControl = false;
        crashed = false;
        terminalVelocity = false;

        if (!motorAudio && isPlayer)
        {
            motorAudio = GetComponent<AudioSource>();
        }

        //shortcuts for front- and rearwheels
        frontwheels = new WheelCollider[2];
        frontwheels[0] = axleInfos[0].leftWheel;
        frontwheels[1] = axleInfos[0].rightWheel;

        rearwheels = new WheelCollider[2];
        rearwheels[0] = axleInfos[1].leftWheel;
        rearwheels[1] = axleInfos[1].rightWheel;


        // Markers are appended in the order front left, front right, rear left, rear right,
        // skipping wheels without one. ForceSkid and ForceRearSkid rely on these list positions.
        if (frontwheels[0].gameObject.GetComponent<SkidmarkerCS>())
        {
            skidit.Add(frontwheels[0].gameObject.GetComponent<SkidmarkerCS>());
        }
        if (frontwheels[1].gameObject.GetComponent<SkidmarkerCS>())
        {
            skidit.Add(frontwheels[1].gameObject.GetComponent<SkidmarkerCS>());
        }
        if (rearwheels[0].gameObject.GetComponent<SkidmarkerCS>())
        {
            skidit.Add(rearwheels[0].gameObject.GetComponent<SkidmarkerCS>());
        }
        if (rearwheels[1].gameObject.GetComponent<SkidmarkerCS>())
        {
            skidit.Add(rearwheels[1].gameObject.GetComponent<SkidmarkerCS>());
        }

        if (skidit.Count > 2)
        {
            if (skidit[2] != null)
            {
                skidit[2].SetAsRearWheel(true);
            }
            if (skidit.Count > 3 && skidit[3] != null)
            {
                skidit[3].SetAsRearWheel(true);
            }
        }


        // Lowers the centre of mass 0.6 below and 0.1 ahead of the body origin to make the car
        // harder to roll.
        com = new Vector3(0f, -0.6f, 0.1f);
        rb.centerOfMass = com;

        foreach (AxleInfo axleInfo in axleInfos)
        {
            axleInfo.leftWheel.radius = wheelRadius;
            axleInfo.rightWheel.radius = wheelRadius;

            // JointSpring is a struct, so the left wheel's copy is edited and assigned back to
            // both wheels. The local name shadows the field, hence the this. qualifier.
            JointSpring suspensionSpring = axleInfo.leftWheel.suspensionSpring;
            suspensionSpring.spring = this.suspensionSpring;
            suspensionSpring.damper = this.suspensionDamper;
            axleInfo.leftWheel.suspensionSpring = suspensionSpring;
            axleInfo.rightWheel.suspensionSpring = suspensionSpring;
        }


        BrakeLights(false);
        ReverseLights(false);

        initBoostPower = boostPower;

        Pito();

        // Surface checks run 20 times a second instead of every frame; offroad and highslope keep
        // their last values between calls.
        InvokeRepeating("GroundInfo", 0.05f, 0.05f);
    }

    public void Update()
    {
        if (crashed) { return; }

        if (reversing)
        {
            ReverseLights(true);
        }
        else
        {
            ReverseLights(false);
        }

        if (braking || handbrake)
        {
            BrakeLights(true);
        }
        else
        {
            BrakeLights(false);
        }

        if (isPlayer)
        {
            // rb.velocity is in m/s, and multiplying by 3.6 gives the km/h figure shown to the
            // player.
            int magnitude = (int)(rb.velocity.magnitude * 3.6f);
            GameManager.Instance.playerMagnitude = magnitude;


            if (grounded)
            {
                // Accumulates metres travelled, counted only while grounded.
                mileage += rb.velocity.magnitude * Time.deltaTime;
            }

            // Pitch combines throttle effort (0.2 to 0.9) with the speed ratio (0.1 to 0.8). For
            // example, full throttle at top speed gives 0.9 + 0.8 = 1.7, plus motorPitchVar, plus
            // 0.2 while boosting.
            float tmpAudioPitch = Mathf.Clamp(Mathf.Abs(accel - brake), 0.2f, 0.9f) + Mathf.Clamp(currentSpeedKMH / topSpeedKMH, 0.1f, 0.8f);
            tmpAudioPitch += motorPitchVar;

            if (boost && boostTime > 0.1f)
            {
                tmpAudioPitch += 0.2f;
            }

            motorAudioPitch = Mathf.Lerp(motorAudioPitch, tmpAudioPitch, Time.deltaTime * 2.5f);
            // Lerped toward the target so the pitch glides, and scaled down to at most 0.7x when
            // time is slowed.
            motorAudio.pitch = motorAudioPitch * Mathf.Clamp(Time.timeScale, 0.7f, 1f);
        }

        if (rb.velocity.y < maxDrop && !grounded && !terminalVelocity)
        {
            Debug.Log(gameObject.name + " terminal velo activated");
            terminalVelocity = true;
            // Sent with the default options, so Unity logs an error if no component on this object
            // handles TerminalVelocity.
            SendMessage("TerminalVelocity");
        }

        // Simple handling code to control the turn speed based on the current speed.
        turnFactor = topSpeedKMH / velMag;
        turnFactor = Mathf.Clamp(turnFactor, 1f, 10f);

        // Above half the top speed the turn rate eases toward maxTurnSpeed, and below it toward
        // minTurnSpeed.
        if (velMag > topSpeedKMH / 2f)
        {
            turnSpeed = Mathf.Lerp(turnSpeed, maxTurnSpeed, Time.deltaTime * turnFactor);
        }
        else
        {
            turnSpeed = Mathf.Lerp(turnSpeed, minTurnSpeed, Time.deltaTime * turnFactor);
        }

        if (isPlayer)
        {
            // Starting from near standstill (under 4 m/s) at full throttle, or braking at 30 m/s
            // or more, drains traction toward 0.2 over about 0.7 s. Any other input clears the
            // forced skid marks and restores it toward 1.
            if ((velMag < 4f && accel > 0.9f) || (velMag >= 30f && brake > 0.5f))
            {
                //Luo kitkapiikki
                etukitka = Mathf.SmoothDamp(etukitka, 0.2f, ref refVelo2, 0.7f);
            }
            else
            {
                ForceSkid(false);
                ForceRearSkid(false);
                etukitka = Mathf.SmoothDamp(etukitka, 1f, ref refVelo2, 0.7f);
            }

            // Below 0.45 the lowered traction is written into the front forward friction; once it
            // has recovered, normal grip is restored unless the handbrake slide holds the wheels.
            if (etukitka < 0.45f)
            {
                if ((accel > 0.9f && boost && boostTime > 0.2f) || brake > 0.9f)
                {
                    LahtoSladitus();
                }
            }
            else if (!steerAmplifier)
            {
                Pito();
            }
        }

    }

    /// <summary>
    /// Raycasts 2 units along the car's own down axis. A hit on an object tagged Ground means
    /// on-road, and any other hit on layer 15 counts as offroad.
    /// </summary>
    public void GroundInfo()
    {
        if (GameManager.Instance.gameOver)
        {
            return;
        }

        RaycastHit hit;

        if (Physics.Raycast(transform.position, -transform.up, out hit, 2f, groundMask))
        {
            if (hit.collider.gameObject.tag == "Ground")
            {
                offroad = false;
            }
            else
            {
                offroad = true;
            }
            // Cosine of the slope angle: 1 on flat ground, 0.7 at about 46 degrees, which is where
            // highslope starts.
            currentSlope = Vector3.Dot(Vector3.up, hit.normal);
            if (currentSlope < slopeLimit)
            {
                highslope = true;
            }
            else
            {
                highslope = false;
            }

            Debug.DrawRay(transform.position, -transform.up * 10f, Color.cyan);
            Debug.DrawRay(hit.point, hit.normal * 10f, Color.magenta);
            Debug.DrawRay(hit.point, Vector3.up * 10f, Color.yellow);
        }
        else
        {
            // On a miss only highslope is cleared, so a car in the air never counts as being on a
            // high slope.
            highslope = false;
        }
    }

    public void FixedUpdate()
    {

        if (crashed) { return; }

        // After game over each step stops the car. ReportMileage returns early after its first
        // call, so mileage is sent once.
        if (GameManager.Instance.gameOver)
        {
            if (isPlayer)
            {
                ReportMileage();
            }

            Stop();

            velMag = 0f;
            return;
        }


        velMag = rb.velocity.magnitude;
        // Ends the input lockout started by Unground once its 0.52 s window has passed.
        if (Time.time > underAttackTime)
        {
            underAttack = false;
        }

        localVelocity = transform.InverseTransformDirection(rb.velocity);
        vel = rb.velocity;

        if (isPlayer)
        {

            if (velMag > velRecord)
            {
                velRecord = velMag;
            }


            if (boost)
            {
                SpendBoost();
            }
            else
            {
                GainBoost();
            }

            // The meter reads boostTime in seconds, not a fraction.
            GameManager.Instance.boostMeter = boostTime;
        }
        else
        {
            // Non-player cars never get boost power in the motor formula.
            boostPower = 0;
        }

        float steering = maxSteeringAngle * tmpSteer;
        float accelMagnitude = Mathf.Abs(accel - brake) * topSpeedKMH;
        // Each step adds effort plus effort times acceleration times dt, then clamps to effort
        // times top speed. At full throttle that is about 1.022 per 0.02 s step, reaching 41.67 in
        // about 41 steps. The value never goes negative.
        currentSpeedKMH = currentSpeedKMH + (Mathf.Abs(accel - brake) + (Mathf.Abs(accel - brake) * acceleration * Time.deltaTime));
        currentSpeedKMH = Mathf.Clamp(currentSpeedKMH, -accelMagnitude, accelMagnitude);
        if (isPlayer && kassari < 1)
        {
            kassari = Mathf.SmoothDamp(kassari, 1, ref refVelo, 0.4f);
        }

        // The sign comes from accel - brake. For example, 1 x (5 + 41.67) x 1 = 46.67 at full
        // boosted throttle, and Move uses it as a target speed in m/s.
        currentMotor = etukitka * (boostPower + currentSpeedKMH) * (accel - brake);

        if (currentMotor < 0f)
        {
            // Reverse and braking targets are 75% as strong as forward ones.
            currentMotor *= 0.75f;


            // A negative motor value means braking while the car still moves forward faster than
            // 0.04 m/s, and reversing otherwise. These flags drive the lights and brakeForce.
            if (localVelocity.z > 0.04f)
            {
                braking = true;
                reversing = false;
            }
            else
            {
                reversing = true;
                braking = false;
            }

        }
        else if (currentMotor > 0f)
        {
            braking = false;
            reversing = false;
        }
        else
        {
            braking = false;
            reversing = false;
        }
        if (currentMotor != 0f)
        {
            // Rear skid marks are forced while driving on non-Ground surfaces.
            ForceRearSkid(offroad);
        }

        if (lostControl)
        {
            // Applied after the light flags are set, so lost control weakens thrust without
            // changing braking or reversing state.
            currentMotor *= 0.37f;
        }

        groundedWheels = 0;

        if (rb.velocity.y < -5f && !grounded)
        {
            airTime += Time.deltaTime;
        }
        else
        {
            airTime = 0f;
        }

        // groundedWheels is accumulated over axles inside this loop, so the landing check below
        // sees a running count: after the first axle at most 2, after the second the full count.
        // The grounded timer after the loop sees the full count, once a step.
        foreach (AxleInfo axleInfo in axleInfos)
        {

            WheelHit hit;

            if (axleInfo.leftWheel.GetGroundHit(out hit))
            {
                groundedWheels++;
            }

            if (axleInfo.rightWheel.GetGroundHit(out hit))
            {
                groundedWheels++;
            }

            // Landing needs at least two wheels down after at least 0.25 s of fast falling.
            // underAttack is cleared first so that Unground starts a fresh 0.52 s lockout.
            if (groundedWheels > 1 && airTime >= 0.25f && !underAttack)
            {
                underAttackTime = 0f;
                underAttack = false;
                float tmpAirTime = Mathf.Clamp(airTime, 0.3f, 2.1f);
                airTime = 0f;
                // Resetting the count means the grounded timer after the loop only sees wheels
                // from axles processed after this landing.
                groundedWheels = 0;
                Unground();
                // Bounce impulse is 18500 times the air time clamped to 0.3 to 2.1 s, for example
                // 18500 for a one second fall and at most 38850. It applies only above 0.48 s and
                // not on steep ground.
                if (isPlayer && tmpAirTime > 0.48f && !highslope)
                {
                    float tmpBouncePow = bouncePow * tmpAirTime;

                    if (SoundManager.Instance != null)
                    {
                        SoundManager.Instance.GroundHit();
                    }

                    Instantiate(GameManager.Instance.dustExplosion, transform.position, Quaternion.identity);

                    rb.AddForce(transform.up * tmpBouncePow, ForceMode.Impulse);

                    // 40% of bounces spin the car about its up axis and the rest about its right
                    // axis, by a random integer torque.
                    if (Random.value < 0.4f)
                    {
                        rb.AddTorque(transform.up * Random.Range(-999, 999), ForceMode.Impulse);
                    }
                    else
                    {
                        rb.AddTorque(transform.right * Random.Range(-999, 999), ForceMode.Impulse);
                    }
                }
            }

            // Any wheel touching down after terminal velocity kills the car; DontRequireReceiver
            // means no error is logged if nothing handles it.
            if (axleInfo.leftWheel.GetGroundHit(out hit) || axleInfo.rightWheel.GetGroundHit(out hit))
            {
                if (terminalVelocity)
                {
                    SendMessage("InstaKill", SendMessageOptions.DontRequireReceiver);
                }
            }


            if (axleInfo.steering)
            {
                axleInfo.leftWheel.steerAngle = steering;
                axleInfo.rightWheel.steerAngle = steering;
            }
            // Torque only drives forward; braking and reversing are done by setting velocity in
            // Move, so the torque is cleared then. Undriven axles get a small share so they do not
            // hold the car back.
            if (currentMotor > 0f)
            {
                if (axleInfo.motorized)
                {
                    axleInfo.leftWheel.motorTorque = currentMotor * 0.4f;
                    axleInfo.rightWheel.motorTorque = currentMotor * 0.4f;
                }
                else
                {
                    axleInfo.leftWheel.motorTorque = currentMotor * 0.05f;
                    axleInfo.rightWheel.motorTorque = currentMotor * 0.05f;
                }
            }
            else
            {
                axleInfo.leftWheel.motorTorque = 0f;
                axleInfo.rightWheel.motorTorque = 0f;
            }

            if (isPlayer)
            {
                ApplyLocalPositionToVisuals(axleInfo.leftWheel);
                ApplyLocalPositionToVisuals(axleInfo.rightWheel);
            }
        }

        // The check reads the timer before this step's update, so grounded lags contact by one
        // physics step.
        if (groundedTime >= 0.2f)
        {
            grounded = true;
        }
        else if (groundedTime <= 0f)
        {
            grounded = false;
        }
        if (groundedWheels > 1)
        {
            groundedTime += Time.deltaTime;
        }
        else
        {
            groundedTime -= Time.deltaTime;
        }

        groundedTime = Mathf.Clamp(groundedTime, 0f, 0.2f);

        // Steep ground overrides contact: the car is treated as airborne, so Rotation and Move do
        // not run.
        if (highslope)
        {
            groundedWheels = 0;
            grounded = false;
        }

        if (isPlayer)
        {
            if (handbrake)
            {
                Handbraking();
            }
            else
            {
                ReleaseHandbrake();
            }
        }
        if (grounded)
        {
            Rotation();
            Move();
        }
        else
        {
            // While airborne the stored target decays toward zero and velocity is left to physics.
            targetDir = Vector3.Lerp(targetDir, Vector3.zero, Time.deltaTime);
        }

        if (isPlayer)
        {
            if (GameManager.Instance.playerOnSafezone)
            {
                Vector3 safepos = GameManager.Instance.safeZonePos;
                Vector3 safeDist2 = transform.position - safepos;
                // Keeps the player within 59 units of the safe zone centre by snapping its
                // position back onto that sphere.
                float safeDist = 59f;
                if (safeDist2.magnitude > safeDist)
                {
                    transform.position = safepos + safeDist2.normalized * safeDist;
                }
            }
        }
    }

    /// <summary>
    /// Steering is done by blending angular velocity, not by wheel steer angles alone. The target
    /// replaces all three components, so pitch and roll spin also fade toward zero while input is
    /// held.
    /// </summary>
    private void Rotation()
    {
        if ((steerAmplifier) && !lostControl)
        {
            amplifiedTurnSpeed = 2;
        }
        else
        {
            amplifiedTurnSpeed = Mathf.Lerp(amplifiedTurnSpeed, 0, Time.deltaTime * 2f);
        }

        Vector3 angleTurn = Vector3.forward;

        if (currentMotor >= 0f)
        {
            angleTurn = transform.up * tmpSteer * (turnSpeed + amplifiedTurnSpeed);
        }
        else
        {
            // When the motor value is negative, steering is mirrored so reversing turns the way a
            // real car does.
            angleTurn = transform.up * -tmpSteer * (turnSpeed + amplifiedTurnSpeed);
        }

        if (accel > 0f || brake > 0f || steerAmplifier)
        {
            // Contact with other colliders and the post-landing lockout both leave the angular
            // velocity to physics.
            if (!onKollision && !underAttack)
            {
                rb.angularVelocity = Vector3.Lerp(rb.angularVelocity, angleTurn, Time.deltaTime * (turnSpeed + amplifiedTurnSpeed));
            }
        }
    }

    private void Move()
    {
        // In the safe zone speed follows the motor value directly at a fixed rate, with no brake
        // or drift handling.
        if (GameManager.Instance.playerOnSafezone && !GameManager.Instance.gameOver)
        {
            rb.velocity = Vector3.Lerp(rb.velocity, transform.forward * (currentMotor), Time.deltaTime * 5f);
            return;
        }

        if (braking || handbrake)
        {
            // The lerp rate uses brakeForce itself, so it rises from 1 toward 1.2 at about 1 to
            // 1.2 per second of time factor.
            brakeForce = Mathf.Lerp(brakeForce, maxBrakeForce, Time.deltaTime * brakeForce);
        }
        else
        {
            brakeForce = 1f;
        }

        targetDir = transform.forward * (currentMotor / brakeForce);

        // Civilian cars snap straight to the target velocity with no smoothing.
        if (isCivilian)
        {
            if (!underAttack)
            {
                rb.velocity = targetDir;
            }
            return;
        }

        autonkaantokulma = 1f;
        if (handbrake)
        {
            autonkaantokulma = Mathf.Clamp(Mathf.Abs(Vector3.Dot(rb.velocity.normalized, targetDir.normalized)), 0.5f, 1f);
        }
        if (autonkaantokulma < 0.75f)
        {
            foreach (SkidmarkerCS skid in skidit)
            {
                skid.TireSmoke();
            }

        }
        // Speeding up uses acceleration times drift alignment times kassari squared. Slowing down
        // uses deceleration times brakeForce times kassari. Both replace the whole velocity,
        // including its vertical part, with a blend toward the forward direction.
        if (targetDir.magnitude > rb.velocity.magnitude)
        {
            if (!underAttack)
            {
                rb.velocity = Vector3.Lerp(rb.velocity, targetDir, Time.deltaTime * acceleration * autonkaantokulma * kassari * kassari);
            }
        }
        else if (targetDir.magnitude < rb.velocity.magnitude)
        {
            if (!underAttack)
            {
                rb.velocity = Vector3.Lerp(rb.velocity, targetDir, Time.deltaTime * deceleration * brakeForce * kassari);
            }
        }
        else
        {
            if (!underAttack)
            {
                rb.velocity = targetDir;
            }

        }
    }

    void Braking()
    {
        foreach (AxleInfo axleInfo in axleInfos)
        {
            axleInfo.leftWheel.brakeTorque = 1000f * maxBrakeForce;
            axleInfo.rightWheel.brakeTorque = 1000f * maxBrakeForce;
        }
    }

    /// <summary>
    /// Reports locked tires whenever braking or the handbrake is active, whatever the wheel state.
    /// </summary>
    public bool getTireLockStatus()
    {
        bool locked = false;

        if (handbrake || braking)
        {
            locked = true;
        }

        return locked;
    }

    void Handbraking()
    {
        // The skid sound plays only in a real drift: above 20 m/s, alignment under 0.85, grounded,
        // with more than two wheels down.
        if (isPlayer)
        {
            kassari = 0.8f;
            if (velMag > 20f && autonkaantokulma < 0.85f && grounded && groundedWheels > 2)
            {
                SoundManager.Instance.RelaxJustSkidding(true);
            }
            else
            {
                SoundManager.Instance.RelaxJustSkidding(false);
            }
        }

        // steerAmplifier marks the handbrake as engaged, so torque and friction are applied only
        // on the first held step.
        if (steerAmplifier)
        {
            return;
        }

        steerAmplifier = true;


        foreach (WheelCollider wheel in frontwheels)
        {
            // With maxBrakeForce 1.2 this is 60 on the front wheels and 120 on the rear, so the
            // rear locks harder.
            wheel.brakeTorque = 50f * maxBrakeForce;
        }
        foreach (WheelCollider wheel in rearwheels)
        {
            wheel.brakeTorque = 100f * maxBrakeForce;
        }

        Luisu();
    }

    /// <summary>
    /// Clears brake torque on every wheel, then restores normal grip. It runs only through
    /// ReleaseHandbrake, on the step the handbrake is let go.
    /// </summary>
    void ReleaseBrake()
    {
        if (isPlayer)
        {
            SoundManager.Instance.RelaxJustSkidding(false);
        }
        foreach (AxleInfo axleInfo in axleInfos)
        {
            axleInfo.leftWheel.brakeTorque = 0f;
            axleInfo.rightWheel.brakeTorque = 0f;
        }

        Pito();
    }

    void ReleaseHandbrake()
    {
        if (!steerAmplifier)
        {
            return;
        }

        steerAmplifier = false;

        ReleaseBrake();
    }


    /// <summary>
    /// Writes the current low traction into the front forward stiffness only; Update reverts it
    /// through Pito once etukitka recovers past 0.45.
    /// </summary>
    void LahtoSladitus()
    {
        foreach (WheelCollider wheel in frontwheels)
        {
            WheelFrictionCurve fwdtmpFriction = wheel.forwardFriction;
            fwdtmpFriction.stiffness = etukitka;
            wheel.forwardFriction = fwdtmpFriction;
        }
    }

    /// <summary>
    /// Positions 0 and 1 are the front markers by the order Start adds them; with fewer than two
    /// markers nothing happens.
    /// </summary>
    void ForceSkid(bool force)
    {
        if (skidit.Count < 2)
        {
            return;
        }

        if (skidit[0] != null)
        {
            skidit[0].ForceSkid(force);
        }

        if (skidit[1] != null)
        {
            skidit[1].ForceSkid(force);
        }
    }
    /// <summary>
    /// Requires all four markers, and uses positions 2 and 3 as the rear pair.
    /// </summary>
    void ForceRearSkid(bool force)
    {
        if (skidit.Count < 4)
        {
            return;
        }

        if (skidit[2] != null)
        {
            skidit[2].ForceSkid(force);
        }
        if (skidit[3] != null)
        {
            skidit[3].ForceSkid(force);
        }
    }

    /// <summary>
    /// Both forward and sideways friction get the sideways curve with low stiffness (0.5 front, 0.4
    /// rear by default), so the rear slides out first.
    /// </summary>
    void Luisu()
    {
        foreach (WheelCollider wheel in frontwheels)
        {
            WheelFrictionCurve sidetmpFriction = wheel.sidewaysFriction;
            sidetmpFriction.stiffness = luisuKitka;
            wheel.sidewaysFriction = sidetmpFriction;
            wheel.forwardFriction = sidetmpFriction;
        }
        foreach (WheelCollider wheel in rearwheels)
        {
            WheelFrictionCurve sidetmpFriction = wheel.sidewaysFriction;
            sidetmpFriction.stiffness = luisuKitka - 0.1f;
            wheel.sidewaysFriction = sidetmpFriction;
            wheel.forwardFriction = sidetmpFriction;
        }
    }

    /// <summary>
    /// Restores the normal stiffness values, keeping each curve's other settings.
    /// </summary>
    void Pito()
    {
        foreach (WheelCollider wheel in frontwheels)
        {
            WheelFrictionCurve fwdtmpFriction = wheel.forwardFriction;
            WheelFrictionCurve sidetmpFriction = wheel.sidewaysFriction;
            fwdtmpFriction.stiffness = gripForwardFront;
            sidetmpFriction.stiffness = gripSidewaysFront;
            wheel.sidewaysFriction = sidetmpFriction;
            wheel.forwardFriction = fwdtmpFriction;

        }
        foreach (WheelCollider wheel in rearwheels)
        {
            WheelFrictionCurve fwdtmpFriction = wheel.forwardFriction;
            WheelFrictionCurve sidetmpFriction = wheel.sidewaysFriction;
            fwdtmpFriction.stiffness = gripForwardRear;
            sidetmpFriction.stiffness = gripSidewaysRear;
            wheel.sidewaysFriction = sidetmpFriction;
            wheel.forwardFriction = fwdtmpFriction;
        }
    }

    /// <summary>
    /// An unset or empty array is ignored, so cars without lights are fine.
    /// </summary>
    void BrakeLights(bool turn)
    {
        if (brakeLights == null || brakeLights.Length < 1)
        {
            return;
        }

        for (int i = 0; i < brakeLights.Length; i++)
        {
            brakeLights[i].enabled = turn;
        }
    }

    void ReverseLights(bool turn)
    {
        if (reverseLights == null || reverseLights.Length < 1)
        {
            return;
        }

        for (int i = 0; i < reverseLights.Length; i++)
        {
            reverseLights[i].enabled = turn;
        }
    }

    /// <summary>
    /// Re-enabling a pooled or crashed car clears the crash and terminal velocity flags;
    /// lostControl, boost and friction are left as they are.
    /// </summary>
    private void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        crashed = false;
        terminalVelocity = false;
        BrakeLights(false);
        ReverseLights(false);
    }

    public void CarCrash()
    {

        crashed = true;

        if (motorAudio)
        {
            motorAudio.Stop();
        }


        foreach (AxleInfo axleInfo in axleInfos)
        {
            // Each wheel's grandchild mesh becomes a loose 40 kg physics body. The collider is
            // made convex because Unity rejects non-convex mesh colliders on non-kinematic
            // rigidbodies. Wheels without that child hierarchy would throw here.
            GameObject wheelDetachable = axleInfo.leftWheel.transform.GetChild(0).GetChild(0).gameObject;
            wheelDetachable.AddComponent<MeshCollider>();
            wheelDetachable.GetComponent<MeshCollider>().convex = true;
            wheelDetachable.AddComponent<Rigidbody>();
            wheelDetachable.GetComponent<Rigidbody>().mass = 40f;
            wheelDetachable.transform.parent = null;

            // Destroying the WheelCollider object removes the wheel from the car, so a crashed car
            // cannot drive again without being rebuilt.
            Destroy(axleInfo.leftWheel.gameObject);

            GameObject wheelDetachable2 = axleInfo.rightWheel.transform.GetChild(0).GetChild(0).gameObject;
            wheelDetachable2.AddComponent<MeshCollider>();
            wheelDetachable2.GetComponent<MeshCollider>().convex = true;
            wheelDetachable2.AddComponent<Rigidbody>();
            wheelDetachable2.GetComponent<Rigidbody>().mass = 40f;
            wheelDetachable2.transform.parent = null;

            Destroy(axleInfo.rightWheel.gameObject);
        }

        if (isPlayer)
        {
            ReportMileage();
        }
    }

    public void ReportMileage()
    {
        if (mileageUpdated)
        {
            return;
        }

        mileageUpdated = true;
        // Mileage is in metres and rounded to the nearest whole metre.
        int mil = (int)Mathf.Round(mileage);
        UpgradeManager.Instance.UpdateMileage(mil);
    }


    public void SpendBoost()
    {

        if (boostTime <= 0f)
        {
            boostPower = 0f;
            if (boostParticles)
            {
                boostParticles.SetEmissionRate(0f);
            }
            return;
        }

        boostPower = initBoostPower;

        // Particle emission follows the boost left: 2 s gives 100, capped at 60; 0.5 s gives 25;
        // anything under 0.34 s holds at the 17 floor.
        float emiss = Mathf.Clamp(boostTime * 50f, 17f, 60f);

        if (boostParticles)
        {
            boostParticles.SetEmissionRate(emiss);
        }
        if (boostTime > 0f)
        {
            boostTime -= Time.deltaTime;
            // The nitro sound is requested only while more than a quarter of the maximum remains,
            // for example 0.5 s with the default 2 s.
            if (isPlayer && SoundManager.Instance != null && boostTime > maxBoostTime * 0.25f)
            {
                SoundManager.Instance.UseNitro();
            }
        }
        else
        {
            boostTime = 0f;
        }
    }

    public void GainBoost()
    {
        boostPower = 0f;
        if (boostParticles)
        {

            boostParticles.SetEmissionRate(0f);
        }

        if (boostTime < maxBoostTime)
        {
            // Can overshoot maxBoostTime by one step; the else branch snaps it back on the next
            // call.
            boostTime += Time.deltaTime * boostRecoverSpeed;
        }
        else
        {
            boostTime = maxBoostTime;
        }
    }

    /// <summary>
    /// For 0.52 s Move stops writing velocity and Rotation stops writing angular velocity, letting
    /// bounce impulses act. A second call during that window does nothing.
    /// </summary>
    public void Unground()
    {
        if (underAttack) { return; }
        underAttack = true;
        grounded = false;
        underAttackTime = Time.time + 0.52f;
    }

    void Stop()
    {
        tmpSteer = 0f;
        accel = 0f;
        brake = 0f;

        foreach (WheelCollider wheel in frontwheels)
        {
            wheel.motorTorque = 0f;
            // Rear wheels get 1560 and front wheels 1200 brake torque, and drag eases toward 1, so
            // the car settles to a stop rather than halting instantly.
            wheel.brakeTorque = 1000f * maxBrakeForce;
        }
        foreach (WheelCollider wheel in rearwheels)
        {
            wheel.motorTorque = 0f;
            wheel.brakeTorque = 1300f * maxBrakeForce;
        }

        rb.drag = Mathf.Lerp(rb.drag, 1f, Time.deltaTime);

        if(motorAudio){
            motorAudio.Stop();
        }


    }

    void OnCollisionEnter(Collision collision)
    {

        if (isPlayer)
        {
            // Catches landings that strike a collider first. The bounce scale is a quarter of the
            // air time clamped to 0.2 to 0.5, so only falls longer than 1.6 s bounce; 2 s or more
            // gives 9250 straight up in world space.
            if (airTime > 0.8f && !highslope && !underAttack)
            {
                MyDebug.Log("DEBUG: bouncey2");
                underAttackTime = 0f;
                underAttack = false;
                Unground();
                float tmpAirTime = Mathf.Clamp(airTime / 4f, 0.2f, 0.5f);
                airTime = 0f;
                groundedWheels = 0;
                if (isPlayer && tmpAirTime > 0.4f && !highslope)
                {
                    Instantiate(GameManager.Instance.dustExplosion, transform.position, Quaternion.identity);
                    if (SoundManager.Instance != null)
                    {
                        SoundManager.Instance.GroundHit();
                    }
                    rb.AddForce(Vector3.up * bouncePow * tmpAirTime, ForceMode.Impulse);

                    if (Random.value < 0.4f)
                    {
                        rb.AddTorque(transform.up * Random.Range(-500, 500), ForceMode.Impulse);
                    }
                    else
                    {
                        rb.AddTorque(transform.right * Random.Range(-500, 500), ForceMode.Impulse);
                    }
                }
            }
        }
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        // Set on every contact step and cleared on exit; while true Rotation leaves angular
        // velocity alone.
        onKollision = true;
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        onKollision = false;
    }
}
