/*
 * Tracks an object's hit points and shows damage through smoke and fire emission, sounds, and
 * parts flung off the body, then destroys the object with an explosion and an optional burst of
 * money. Damage enters through GotShot, which has no cooldown, or through GotHit, which has a
 * damageRate cooldown and which collisions and triggers also use. Both lower hp, refresh
 * healthPercent, and call Damage, which detaches the shuffled parts in order. The shared dead and
 * deactivated flags make later damage calls return early. Update kills objects left tipped over
 * for two seconds and switches off dead non-player objects. OnEnable and Reset restore hp from
 * initHp, which Awake captures.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using Random = UnityEngine.Random;

public class Hitpoints : MonoBehaviour
{


    private float spawnArea = 3f;
    private float exploForce = 3000f;
    public bool giveMoney;
    private int value = 5;
    public int hp = 1;
    /// <summary>
    /// Baseline hp taken in Awake. It is the divisor for healthPercent and the value restored on
    /// re-enable and Reset.
    /// </summary>
    private int initHp = 1;
    public float healthPercent = 1.0f;   // percent of full initial health
    public AudioClip hurtSFX;
    public AudioClip impactSFX;
    public ParticleSystem hurtParticle;
    public GameObject deadReplacement;
    public bool silentKill;
    public ParticleSystem smoke;
    public ParticleSystem fire;
    float maxFireRate = 20f;
    float fireRate = 0f;
    public float smokeThickness = 5f;
    float maxSmokeRate = 15f;
    float smokeRate = 0f;
    float timer = 0;
    public bool upsidedown;
    float gotStuckTime;

    int maxHP = 10;

    // explosion
    public float minMagnitude = 20f;
    public float exploPower = 80f;

    public Transform[] parts;
    int currentIndex;

    public GameObject bumpExplosion;


    float lastDamage;
    float damageRate = 0.75f;

    private bool terminalVelocity;

    private int i;

    Vector3 bumpPos = Vector3.zero;

    public CurrentVisibility myMesh;
    public bool curVisibility;

    public GameObject kopio;

    public bool isPlayer;
    [SerializeField]
    private bool crashed;
    [SerializeField]
    private bool dead;
    public bool deactivated;

    /// <summary>
    /// Runs on every activation. It clears effects and the death flags, but restores hp only if it
    /// reached zero, so an object re-enabled with 3 of 5 hp keeps 3.
    /// </summary>
    public void OnEnable()
    {
        smokeRate = 0f;
        fireRate = 0f;
        if (smoke != null)
        {
            smoke.SetEmissionRate(smokeRate);
        }
        if (fire != null)
        {
            fire.SetEmissionRate(0);
        }
        dead = false;
        deactivated = false;
        if (hp <= 0)
        {
            hp = initHp;
            healthPercent = (float)hp / initHp;
        }
    }

    public void Awake()
    {
        // Awake runs before the first OnEnable, so initHp is the hp set on the component.
        initHp = hp;
        smokeRate = 0f;
        if (smoke != null)
        {
            smoke.SetEmissionRate(smokeRate);
        }
        if (fire != null)
        {
            fire.SetEmissionRate(0);
        }
    }

    void Start()
    {
        currentIndex = 0;
        // Shuffling gives each instance its own order in which Damage tears off parts. With one
        // part there is nothing to reorder.
        if (parts.Length > 1)
        {
            reshuffle(parts);
        }
    }

    void Update()
    {
        // update after dead
        if (dead && !isPlayer)
        {
            // make sure it is dead.
            Kill();
            gameObject.SetActive(false);
            return;
        }
        else
        {
            if (isPlayer)
            {
                // On the safezone the player's emission is zeroed every frame, while smokeRate and
                // fireRate keep their values.
                if (GameManager.Instance.playerOnSafezone)
                {
                    if (smoke != null)
                    {
                        smoke.SetEmissionRate(0);
                    }
                    if (fire != null)
                    {
                        fire.SetEmissionRate(0);
                    }
                }

            }

            if (hp <= 0)
            {
                // Kill if for some reason not dead yet..
                Kill();
            }

            //upside down?
            float upDir = Vector3.Dot(transform.up, Vector3.down);
            // The dot product of up with world down is -1 upright, 0 on a side and 1 upside down.
            // Above -0.5 means tilted more than 60° from upright.
            if (upDir > -0.5)
            {
                GotStuck();
            }
            else
            {
                GotFree();
            }

            // Example: the object tips at 10 s, so gotStuckTime is 12. If it is still tipped after
            // 12 s, it is killed, unless the game is over.
            if (!dead && upsidedown && Time.time > gotStuckTime && !GameManager.Instance.gameOver)
            {
                Debug.Log(gameObject.name + "got stuck for 2 seconds, destroying..");
                Kill();
            }

        }

        if (myMesh != null)
        {
            curVisibility = myMesh.isVisible;
        }

    }

    void TerminalVelocity()
    {
        Debug.Log(gameObject.name + " terminal velocity activated.");
        terminalVelocity = true;
    }

    void GotStuck()
    {
        // This guard runs the function once per tip, so gotStuckTime is not pushed forward every
        // frame.
        if (upsidedown)
            return;

        // smoke etc
        upsidedown = true;
        gotStuckTime = Time.time + 2;
        if (fire != null)
        {
            fire.SetEmissionRate(15);
        }
        if (smoke != null)
        {
            smoke.SetEmissionRate(10);
        }
    }

    void GotFree()
    {
        if (!upsidedown)
            return;


        // smoke etc
        upsidedown = false;
        gotStuckTime = 0;
        if (fire != null)
        {
            // Emission goes back to the damage-based rates stored in the fields.
            fire.SetEmissionRate(fireRate);
        }
        if (smoke != null)
        {
            smoke.SetEmissionRate(smokeRate);
        }
    }

    /// <summary>
    /// Sets hp back to full and clears the death and terminal-velocity flags. The smokeRate and
    /// fireRate fields keep their values.
    /// </summary>
    public void Reset()
    {
        hp = initHp;
        healthPercent = (float)hp / initHp;

        terminalVelocity = false;

        dead = false;
        if (fire != null)
        {
            fire.SetEmissionRate(0);
        }
        if (smoke != null)
        {
            smoke.SetEmissionRate(0);
        }
    }


    public void GotShot(int damage)
    {

        if (deactivated || dead)
        {
            return;
        }
        if (isPlayer)
        {
            // Outside a chase, the player ignores damage under 10. InstaKill's 100 always passes.
            if (!GameManager.Instance.getChaseStatus() && damage < 10)
            {
                return;
            }
        }

        // Any positive damage to an Enemy-tagged object alerts the cops.
        if (this.gameObject.tag == "Enemy" && damage > 0)
        {
            // mark as found and run!
            GameManager.Instance.AlertCops();
        }
        hp -= damage;
        healthPercent = (float)hp / initHp;

        // Smoke grows by smokeThickness per hit, up to 15, so it goes 5, 10, 15, 15. Fire grows by
        // 5 per hit only once hp is below 4, up to 20.
        smokeRate = smokeRate + smokeThickness;
        if (smokeRate > maxSmokeRate)
        {
            smokeRate = maxSmokeRate;
        }
        if (hp < 4)
        {
            fireRate = fireRate + 5f;
        }
        if (fireRate > maxFireRate)
        {
            fireRate = maxFireRate;
        }
        if (smoke != null)
        {
            smoke.SetEmissionRate(smokeRate);

        }
        if (fire != null)
        {
            fire.SetEmissionRate(fireRate);
        }

        if (hurtSFX)
        {
            SoundManager.Instance.RandomizeSfx(hurtSFX, hurtSFX);
        }

        if (hp <= 0)
        {
            Kill();
        }

        // Damage still runs after a fatal Kill in this same call, so parts fly off the deactivated
        // object as well.
        Damage(damage);

    }

    public void GotHit(int damage)
    {
        if (deactivated)
        {
            return;
        }
        if (dead)
        {
            return;
        }
        // The cooldown blocks hits within damageRate of the last one. A hit at 3.0 s blocks new
        // hits until after 3.75 s.
        if (Time.time > (damageRate + lastDamage))
        {

            // Unground is sent before the player check, so it happens even when the hit is then
            // ignored.
            this.SendMessage("Unground", SendMessageOptions.DontRequireReceiver);

            if (isPlayer)
            {
                if (!GameManager.Instance.getChaseStatus() && damage < 10)
                {
                    return;
                }
            }
            if (isPlayer)
            {
                // if player, LOSE MONEY
                if (GameManager.Instance.currentMoney > 0)
                {
                    // LoseSomeMoney is sent only while the player has money.
                    this.SendMessage("LoseSomeMoney", SendMessageOptions.DontRequireReceiver);
                }
            }

            hp -= damage;
            healthPercent = (float)hp / initHp;
            smokeRate = smokeRate + smokeThickness;
            if (smokeRate > maxSmokeRate)
            {
                smokeRate = maxSmokeRate;
            }
            if (hp < 4)
            {
                fireRate = fireRate + 5f;
            }
            if (fireRate > maxFireRate)
            {
                fireRate = maxFireRate;
            }
            if (smoke != null)
            {
                smoke.SetEmissionRate(smokeRate);

            }
            if (fire != null)
            {
                fire.SetEmissionRate(fireRate);
            }

            if (hurtSFX)
            {
                SoundManager.Instance.RandomizeSfx(hurtSFX, hurtSFX);
            }

            if (hp <= 0)
            {
                Kill();
            }
            // Each hit on a money-giving object takes one pooled score object and places it within
            // ±spawnArea (3) on X and Z.
            if (giveMoney)
            {
                GameObject score = ScorePooler.current.GetPooledObject();
                if (score == null)
                {
                    return;
                }
                score.transform.position = transform.position + Random.Range(-spawnArea, spawnArea) * Vector3.right + Random.Range(-spawnArea, spawnArea) * Vector3.forward;
                score.SetActive(true);
                Rigidbody temp = score.GetComponent<Rigidbody>();
                if (temp != null)
                {
                    // The blast centre is half a unit below the object, with radius spawnArea and
                    // an upward modifier of 3, so the coin is thrown up and out.
                    temp.AddExplosionForce(2500f, transform.position - Vector3.up * 0.5f, spawnArea, 3.0F);
                }
            }

            Damage(damage);
            lastDamage = Time.time;
        }
    }

    void ExplodeMoney()
    {

        // Up to value (5) coins are spawned. An empty pool skips that coin but not the rest.
        for (var i = 0; i < value; i++)
        {
            GameObject score = ScorePooler.current.GetPooledObject();
            if (score == null)
            {
                continue;
            }
            score.transform.position = transform.position + Random.Range(-spawnArea, spawnArea) * Vector3.right + Random.Range(-spawnArea, spawnArea) * Vector3.forward;
            score.SetActive(true);
            Rigidbody temp = score.GetComponent<Rigidbody>();
            if (temp != null)
            {
                temp.AddExplosionForce(exploForce, transform.position - Vector3.up * 0.5f, spawnArea, 3.0F);
            }
        }

    }

    #region Blood

    public void Bleed()
    {
        if (deactivated)
        {
            return;
        }
        if (dead)
        {
            return;
        }

        if (hurtParticle != null)
            hurtParticle.Play();

        // bumpPos is the last contact point stored by OnCollisionEnter, and the zero vector until
        // the first collision.
        if (bumpExplosion)
        {
            GameObject clone = Instantiate(bumpExplosion, bumpPos, Quaternion.identity);
            clone.name = "raha";
        }

    }

    public void BleedSpot(Vector3 woundPosition)
    {
        if (deactivated)
        {
            return;
        }
        if (dead)
        {
            return;
        }
        if (hurtParticle != null)
        {
            // The particle is moved to the wound first, so a following Bleed plays it there.
            hurtParticle.transform.position = woundPosition;
        }
    }
    #endregion

    /// <summary>
    /// Marks the object dead with no explosion, destruction count or money. Update switches it off
    /// on the next frame.
    /// </summary>
    public void SilentKill()
    {
        if (deactivated || dead)
        {
            return;
        }

        dead = true;
        MyDebug.Log(gameObject.name + " death (silentKill)");
        hp = 0;
    }

    public void RemoveEnemy()
    {
        if (deactivated || dead)
        {
            return;
        }
        dead = true;
        MyDebug.Log(gameObject.name + " removed");
        hp = 0;
    }

    public void Kill()
    {

        // The silentKill setting sends every Kill down the quiet path.
        if (silentKill)
        {
            SilentKill();
            return;
        }
        // hp is zeroed before the guards, so even a deactivated or already dead object ends at 0.
        hp = 0;
        if (deactivated)
        {
            return;
        }
        if (dead)
        {
            return;
        }
        dead = true;

        Debug.Log(gameObject.name + " DEATH");

        // Destructions are counted only while the game is running.
        if (!GameManager.Instance.gameOver)
        {
            GameManager.Instance.AddDestruction();
        }

        // deadReplacement wins. Otherwise kopio is cloned and given physics, a carving
        // NavMeshObstacle and visibility-based removal.
        if (deadReplacement)  // Instantiate a different dead car.
        {
            Instantiate(deadReplacement, transform.position, transform.rotation);
        }
        else if (kopio)
        {
            GameObject clone = Instantiate(kopio, transform.position, transform.rotation);
            clone.name = "duplikaatti";

            // adding collider & rigidbody to kori
            Transform koriTransform = clone.transform.Find("kori");
            GameObject kori = koriTransform != null ? koriTransform.gameObject : null;
            if (kori != null)
            {
                kori.AddComponent<BoxCollider>();
                kori.AddComponent<Rigidbody>();
                kori.GetComponent<Rigidbody>().mass = 700;
            }

            // Carving cuts the wreck out of the NavMesh, so agents path around it.
            clone.gameObject.AddComponent<NavMeshObstacle>();
            clone.gameObject.GetComponent<NavMeshObstacle>().carving = true;
            clone.gameObject.AddComponent<CurrentVisibility>();
            clone.gameObject.GetComponent<CurrentVisibility>().removeNotVisible = true;
            if (clone.gameObject.GetComponent<MeshRenderer>() == null)
            {
                clone.gameObject.AddComponent<MeshRenderer>();
            }
        }

        Instantiate(GameManager.Instance.getExplosion(2), transform.position, Quaternion.identity);

        if (giveMoney)
        {
            gameObject.layer = 14; // bazooka ammo can explode more money.

            ExplodeMoney();
        }

        gameObject.SetActive(false);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Collisions are ignored while the mesh is off screen. curVisibility is refreshed in
        // Update.
        if (dead || !curVisibility)
        {
            return;
        }
        // A collision on layer 17, or any collision once terminalVelocity is set, kills the object
        // outright.
        if (terminalVelocity || collision.gameObject.layer == 17)
        {
            if (!dead)
            {
                Debug.Log("Death because of " + collision.gameObject.name + " terminalVelocity:" + terminalVelocity);
                InstaKill();
                return;
            }
        }
        if (collision.gameObject.layer != 15)
        {
            if (impactSFX)
            {
                SoundManager.Instance.RandomizeSfx(impactSFX, impactSFX);
            }
        }
        // Collisions with layers 1, 8, 11, 12 and 15 never cause impact damage.
        if (collision.gameObject.layer != 1 && collision.gameObject.layer != 8 && collision.gameObject.layer != 11 && collision.gameObject.layer != 12 && collision.gameObject.layer != 15)
        {
            if (collision.relativeVelocity.magnitude >= minMagnitude && Time.time > (damageRate + lastDamage))
            {

                // The cast applies to the magnitude before integer division. 45 gives 45 / 30 = 1,
                // while 29.9 gives 29 / 30 = 0. Speeds from minMagnitude (20) up to 30 pass the
                // gate but deal nothing, and any hit that does count deals 1.
                int bumpDamage = (int)collision.relativeVelocity.magnitude / 30;
                if (bumpDamage > 0)
                {
                    ContactPoint[] contacts = new ContactPoint[collision.contacts.Length];
                    collision.GetContacts(contacts);
                    // Only the first contact point is used as the wound and explosion position.
                    ContactPoint myContact = contacts[0];

                    bumpPos = myContact.point;

                    BleedSpot(bumpPos);
                    Bleed();
                    GotHit(1);
                }

                // The cooldown restarts even when bumpDamage is 0, so a soft bump also delays the
                // next hit.
                lastDamage = Time.time;
            }
        }
    }
    void InstaKill()
    {
        if (dead)
        {
            return;
        }
        MyDebug.Log(gameObject.name + " instaKill");
        // A kill is never held back by the damage cooldown of an earlier hit.
        lastDamage = -Mathf.Infinity;
        // 100 is above the player's threshold of 10 and above most hp values, so this normally
        // ends in Kill.
        GotHit(100);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 21 && !dead)
        {
            // This is sent without DontRequireReceiver, so Unity logs an error if no component on
            // the object handles SpikeMat.
            this.SendMessage("SpikeMat");
        }
        if (other.gameObject.layer == 17 && !dead)
        {
            Debug.Log(gameObject.name + " death because of " + other.gameObject.name);
            InstaKill();
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle in place. Random.Range with ints excludes the maximum, so j lies in [t,
    /// Length-1] and every order is equally likely.
    /// </summary>
    void reshuffle(Transform[] obut)
    {
        for (var t = 0; t < obut.Length; t++)
        {
            // Pick a random index from t to the end
            int j = Random.Range(t, obut.Length);
            // swapping the places
            // current element with the element 
            // at random index
            Transform tmp = obut[t];
            obut[t] = obut[j];
            obut[j] = tmp;
        }
    }



    /// <summary>
    /// Detaches up to damage parts, starting at currentIndex. Example: with 5 parts, currentIndex 3
    /// and damage 4, damage is clamped to 2, parts 3 and 4 are detached, and currentIndex stops at
    /// 4. With no parts, damage clamps to 0 and only the explosion spawns.
    /// </summary>
    void Damage(int damage)
    {
        Instantiate(GameManager.Instance.getExplosion(0), transform.position, Quaternion.identity);

        if (damage > parts.Length - currentIndex)
        {
            damage = parts.Length - currentIndex;
        }

        for (int i = (damage + currentIndex), j = currentIndex; j < i; j++)
        {
            if (parts.Length > 0 && parts[j] != null)
            {
                parts[j].gameObject.layer = 14;  // ignore raycast
                parts[j].gameObject.AddComponent<MeshCollider>();
                parts[j].gameObject.AddComponent<Rigidbody>();
                parts[j].gameObject.GetComponent<MeshCollider>().convex = true;
                parts[j].gameObject.GetComponent<Rigidbody>().mass = 50;
                // Unparenting lets the part fall freely instead of following the body.
                parts[j].SetParent(null);
                parts[j].gameObject.GetComponent<Rigidbody>().AddExplosionForce(exploPower, transform.position, 2.5f, 3.0F);  // power, position, radius, upward modifier
                parts[j].gameObject.AddComponent<CurrentVisibility>();

                parts[j].gameObject.GetComponent<CurrentVisibility>().removeNotVisible = true;

                // Clearing the slot means a later pass over this index skips it.
                parts[j] = null;
            }
            // currentIndex stops at the last slot, so later calls land on already cleared entries
            // and do nothing.
            if (currentIndex < parts.Length - 1)
            {
                currentIndex++;
            }
        }
    }
}
