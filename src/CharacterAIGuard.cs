/*
 * Drives a NavMeshAgent enemy that patrols, perceives the player, chases, attacks and finally
 * turns into a ragdoll. Each frame, Update runs these steps in order: level of detail, patrol
 * (only when not chasing), perception by distance, light level and a head-to-player linecast,
 * attack timers, the chase destination, the animation speed, the death check, the volume fade and
 * the search timer. isChasingPlayer is switched by SetAIChasing, SetAINeutral, UpdateSearchTimer
 * and WasInjured. resumeNormalBehaviours is cleared by attacks and hits and restored through
 * delayed Invoke calls. Trigger and collision callbacks lower hitPoints, and either
 * CheckForDeathByLowHealth or KillSelf then replaces the object with a ragdoll.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Collections.Generic;

public class CharacterAIGuard : MonoBehaviour
{
    /// <summary>
    /// Grows by deltaTime in PatrolToWaypoint. Start seeds it with the interval, so the first
    /// patrol frame recalculates the path at once.
    /// </summary>
    float pathCheckTimerElapsed;

    //------------------------
    [Header("Necessities")]
    //------------------------

    public float pathCheckTimerInterval = 1;
    /// <summary>
    /// Filled by agent.CalculatePath while chasing. Update sets agent.destination whatever status
    /// this path ends up with.
    /// </summary>
    [HideInInspector] public NavMeshPath pathChecker;
    /// <summary>
    /// Reused for each patrol reachability check, so no new path is allocated each time.
    /// </summary>
    NavMeshPath path;
    GameObject GAMEPLAY_SCENE;
    NavMeshAgent agent;
    RaycastHit hit;
    Animator anim;
    AudioSource audSrc;
    public SkinnedMeshRenderer skinMeshRend;
    public Light enemyLightSource;

    /// <summary>
    /// Explosion damages are divided by the distance to the blast, clamped to at least 1 m. Bullet
    /// damage is subtracted unchanged.
    /// </summary>
    public int dmg_KamikazeExplosion = 300;
    public int dmg_Explosion = 50;
    public int dmg_Bullet = 20;

    float moveSpeed;
    Vector3 prevPos;

    [Header("LOD")]
    public bool doLOD;
    /// <summary>
    /// Compared with distanceToPlayer, which only updates while the guard is alive and
    /// resumeNormalBehaviours is set. During attacks and hit reactions, level of detail uses the
    /// last measured distance.
    /// </summary>
    public float LODOutDistance = 30;

    [Header("State")]
    public bool drawDebugInfo;
    public bool isAlive = true;
    /// <summary>
    /// Gates the whole perception and attack block in Update. Attacks and hit reactions clear it,
    /// and ResumeNormalBehaviours sets it again through Invoke if hitPoints is above zero.
    /// </summary>
    public bool resumeNormalBehaviours = true;
    public float hitPoints = 100;
    public bool hasLineOfSight;
    public bool hasLineOfHearing;
    /// <summary>
    /// Makes the sight clip play once per detection. It is cleared whenever the player is visible
    /// but not perceived, or is blocked.
    /// </summary>
    bool hasDetectedPlayer;
    public bool hasPerceptionOfPlayer;
    /// <summary>
    /// Example: visionDistance_Current 80, distance 30 and light output 0.5 give (80 − 30) × 0.5 =
    /// 25. At 80 m or more it is always 0.
    /// </summary>
    public float playerPerceivedAmount;
    public float distanceToPlayer;
    /// <summary>
    /// Subtracted from the player's position when storing lastSightingLocation.
    /// </summary>
    public Vector3 playerHeight;
    public bool isChasingPlayer;
    /// <summary>
    /// Grows while chasing without perception. Once it passes timer_SearchDuration, the guard goes
    /// back to neutral.
    /// </summary>
    public float timer_Search;
    public float timer_SearchDuration = 5;
    public bool playIdleSounds;
    float defaultSpeed;

    [Header("Patrolling")]
    public bool doesPatrol;
    GameObject[] allPatrolPoints;
    public GameObject nextWaypoint;
    public float distanceToWaypoint;
    /// <summary>
    /// Together with waitingAtPatrolPointNow, this keeps an arrival from scheduling more than one
    /// SetNextPatrolPoint Invoke.
    /// </summary>
    public bool headingToNextWaypointNow;
    public bool waitingAtPatrolPointNow;

    //------------------------
    [Header("Character Movement & Attributes")]
    //------------------------
    public float chaseSpeed = 8;
    public float walkSpeed = 3;
    public float minFollowDst = 2;
    public float stopDistance = 2;
    public float attackMeleeDst = 3;
    public float attackRangedDst = 20;
    /// <summary>
    /// Stopping distance used while the guard is not perceiving the player during a chase or
    /// search.
    /// </summary>
    public float lastSeenStopDst = 1;
    public float takeDmg_AnimDelay = 0.4f;

    /// <summary>
    /// When true, the guard follows the chain of PatrolPoint.nextWaypoint, starting from the
    /// nextWaypoint set in the Inspector. Otherwise it picks at random among tagged points within
    /// waypointsSearchRange.
    /// </summary>
    public bool customPatrolRoute = true;
    public List<GameObject> myPatrolPoints = new List<GameObject>();
    public float waypointsSearchRange = 100;
    public bool waitAtPatrolPoints = true;
    public float waitAtPatrolPoint_Min = 0.1f;
    public float waitAtPatrolPoint_Max = 4;
    public bool playGruntEachPatrolPath = true;

    //------------------------
    [Header("Senses")]
    //------------------------
    public float FOV_Current;
    /// <summary>
    /// FOV values are full cone angles and are checked against half. For example, 250 accepts the
    /// player up to 125° from forward, and 360 accepts any direction.
    /// </summary>
    public float FOV_Neutral = 250;
    public float FOV_Chasing = 360;
    public float FOV_Searching = 250;

    public float visionDistance_Current;
    public float visionDistance_Neutral = 80;
    public float visionDistance_Chasing = 160;
    public float visionDistance_Searching = 160;

    /// <summary>
    /// Minimum playerPerceivedAmount needed to count as seeing the player. The lower chasing and
    /// searching values make an already alerted guard easier to keep its lock.
    /// </summary>
    public float visionThreshold_Current;
    public float visionThreshold_Neutral = 0.06f;
    public float visionThreshold_Chasing = 0.03f;
    public float visionThreshold_Searching = 0.03f;

    //------------------------
    [Header("Abilities")]
    //------------------------
    public bool hasMeleeAttack;
    public bool hasRangedAttack;
    public bool hasKamikazeAttack;

    //------------------------
    [Header("Audio")]
    //------------------------
    public float directHearingVolume = 1;
    public float occludedHearingVolume = 0.1f;

    //------------------------
    [Header("Audio Clips")]
    //------------------------
    public AudioClip[] idle;
    public AudioClip[] sight;
    public AudioClip[] giveUpSearch;
    public AudioClip[] hurt;
    public AudioClip[] meleeAttack;
    public AudioClip[] meleeSwoosh;
    public AudioClip[] rangedAttack;
    public AudioClip[] rangedAttackTaunt;
    public AudioClip[] patrolGrunt;

    //------------------------
    [Header("References")]
    //------------------------
    public GameObject playerCharacter;
    public Transform target;
    Vector3 myPositionHead;
    Vector3 lastSightingLocation;
    public LightMeter lightMeter;

    //------------------------
    [Header("Monster Specifics")]
    //------------------------
    public GameObject ragdollObject;
    public GameObject kamikazeExplosion;
    /// <summary>
    /// Passed to KillSelf to push the ragdoll. Explosion deaths use exploderForce and bullet deaths
    /// use bulletForce.
    /// </summary>
    public float exploderForce = 100000;
    public float bulletForce = 50000;
    public GameObject bloodSplatParticles;
    public float bloodSplat_offset = 0.2f;

    //------------------------
    [Header("Melee Attacks")]
    //------------------------
    public Collider meleeAttackHitbox;
    public float meleeAttackInterval = 2;
    /// <summary>
    /// Counts up toward meleeAttackInterval and resets to 0 only when a melee attack fires.
    /// </summary>
    float meleeAttackTimer;

    //------------------------
    [Header("Ranged Attacks")]
    //------------------------
    public GameObject projectile;
    public float rangedAttackInterval = 3;
    /// <summary>
    /// Counts up toward rangedAttackInterval and resets to 0 only when a projectile is launched.
    /// </summary>
    float rangedAttackTimer;
    Vector3 projectileSpawnPosition;
    public float launchForce = 1000;
    /// <summary>
    /// Raises the aim point by distance / factor. For example, at 16 m with factor 8, it aims 2 m
    /// above the target to allow for the drop.
    /// </summary>
    public float heightAimOffsetFactor = 8;
    public float launchPosOffset = 0.8f;
    public bool addRotationForce;
    public float projRotMax_Clockwise = 100;
    public float projRotMax_Forwards = 100;

    void Start()
    {
        // Update relies on the components cached here, so this object needs a NavMeshAgent, an
        // Animator and an AudioSource. The scene needs objects named "LightMeter" and
        // "GAMEPLAY_SCENE".
        agent = GetComponent<NavMeshAgent>();

        anim = GetComponent<Animator>();
        audSrc = GetComponent<AudioSource>();
        skinMeshRend = GetComponentInChildren<SkinnedMeshRenderer>();
        lightMeter = GameObject.Find("LightMeter").GetComponent<LightMeter>();
        GAMEPLAY_SCENE = GameObject.Find("GAMEPLAY_SCENE");
        //-------------------------------------
        pathChecker = new NavMeshPath();
        path = new NavMeshPath();
        pathCheckTimerElapsed = pathCheckTimerInterval;

        agent.stoppingDistance = stopDistance;

        // Besides setting neutral senses and walking speed, this plays a giveUpSearch clip right
        // at spawn.
        SetAINeutral(); //& Sets AI behaviours

        // The integer Random.Range excludes its upper bound, so the first call comes after 5–9 s
        // and repeats every 9–15 s. Both values are drawn only once.
        InvokeRepeating("PlayIdleSounds", Random.Range(5,10), Random.Range(9,16));

        if (customPatrolRoute)
        {
            // A custom route needs nextWaypoint assigned beforehand. This flag lets arrival
            // detection in PatrolToWaypoint fire.
            headingToNextWaypointNow = true;
        } else
        {
            GatherNewWaypoints();
        }
    }

    //---------------------------------
    #region Update
    void Update()
    {
        // Keeps the sound pitch in step with slow motion or pause.
        audSrc.pitch = Time.timeScale;

        if (doLOD)
        {
            UpdateLODLevel();
        }

        if (doesPatrol && !isChasingPlayer)
        {
            PatrolToWaypoint();
        }

        if (playerCharacter == null)
        {
            // Looks the player up by name every frame until one is found. If no object named
            // "PlayerCharacter" exists, the .transform access throws.
            playerCharacter = GameObject.Find("PlayerCharacter");  
            target = playerCharacter.transform;
        }

        if (isAlive && resumeNormalBehaviours)
        {
            distanceToPlayer = Vector3.Distance(transform.position, target.position); //Performance cost

            // Perception drops linearly with distance and scales with the player's current light
            // level.
            playerPerceivedAmount = (visionDistance_Current - Mathf.Min(distanceToPlayer, visionDistance_Current)) * lightMeter.lightMeterOutput;

            // The linecast starts 1.9 m above the guard's pivot.
            myPositionHead = transform.position + Vector3.up * 1.9f; //set height of sight

            // Only the first collider on the line is checked. If the line hits nothing, the sight
            // and hearing flags keep their previous values.
            if (Physics.Linecast(myPositionHead, target.position, out hit))
            {
                // The first hit being the player means the line is unobstructed, so hearing is
                // granted whether or not the player is perceived.
                if (hit.collider.name == "PlayerCharacter")
                {
                    //Hearing ---------------------------

                    hasLineOfHearing = true;

                    //Sight ---------------------------

                    if (playerPerceivedAmount > visionThreshold_Current
                        && Vector3.Angle(target.position - myPositionHead, transform.forward) <= FOV_Current / 2) //set angle of sight
                    {
                        if (drawDebugInfo)
                        {
                            Debug.DrawLine(target.position, myPositionHead, Color.green); //Debug line
                        }

                        // hasDetectedPlayer limits the sight clip to the first frame of each new
                        // detection.
                        if (!hasDetectedPlayer)
                        {
                            audSrc.PlayOneShot(sight[Random.Range(0, sight.Length)]);
                            hasDetectedPlayer = true;
                        }

                        if (hasDetectedPlayer)
                        {
                            hasLineOfSight = true;
                            hasPerceptionOfPlayer = true;
                            // Switching to chasing widens the field of view and lowers the
                            // threshold, so the player stays perceived more easily afterwards.
                            if (!isChasingPlayer && playerPerceivedAmount > visionThreshold_Current)
                            {
                                SetAIChasing();
                            }
                        }

                        // Becomes the chase destination in the block further down.
                        lastSightingLocation = target.transform.position - playerHeight;
                    }
                    else //JUST because i see the player with my eyes, doesnt mean i actually see something!
                    {
                        //If player raycast not seeable, high in distance test etc...
                        if (drawDebugInfo)
                        {
                            Debug.DrawLine(target.position, myPositionHead, Color.blue); //Debug line
                        }

                        // hasLineOfSight is left unchanged here. Only a blocked line clears it.
                        hasPerceptionOfPlayer = false;
                        hasDetectedPlayer = false;
                    }
                }
                else //If there is an object blocking my sight!
                {
                    if (drawDebugInfo)
                    {
                        Debug.DrawLine(target.position, myPositionHead, Color.red); //Debug line
                    }
                    // An obstruction clears sight and hearing, which starts the search timer and
                    // the volume fade-down.
                    hasLineOfSight = false;
                    hasLineOfHearing = false;
                    hasDetectedPlayer = false;
                }
            }

            // Attacks need all three conditions. Otherwise the guard only heads for the last
            // sighting.
            if (playerPerceivedAmount > visionThreshold_Current && isChasingPlayer && hasLineOfSight)
            {
                //Kamikaze Attack
                if (hasKamikazeAttack)
                {
                    // A kamikaze detonates once the player is inside melee range and no more than
                    // 90° off forward, with no cooldown.
                    if (distanceToPlayer < attackMeleeDst)
                    {
                        if (Vector3.Angle(target.position - myPositionHead, transform.forward) <= 90) //Melee attack angle
                        {
                            KamikazeAttackNow();
                        }
                    } else
                    {
                        meleeAttackTimer += Time.deltaTime;
                    }
                }

                //Standard Attack
                if (hasMeleeAttack)
                {
                    // When the timer is ready and the player is in range but behind the guard,
                    // neither branch touches the timer. It stays ready until the player comes
                    // within 90° of forward.
                    if (meleeAttackTimer > meleeAttackInterval && distanceToPlayer < attackMeleeDst)
                    {
                        if (Vector3.Angle(target.position - myPositionHead, transform.forward) <= 90) //Melee attack angle
                        {
                            MeleeAttackNow();
                            meleeAttackTimer = 0;
                        }
                    }
                    else
                    {
                        meleeAttackTimer += Time.deltaTime;
                    }
                }

                //Ranged Attack
                if (hasRangedAttack)
                {
                    // Same pattern as melee, but with attackRangedDst and rangedAttackInterval.
                    if (rangedAttackTimer > rangedAttackInterval && distanceToPlayer < attackRangedDst)
                    {
                        if (Vector3.Angle(target.position - myPositionHead, transform.forward) <= 90) //Ranged attack angle
                        {
                            LaunchProjectile();
                            rangedAttackTimer = 0;
                        }
                    }
                    else
                    {
                        rangedAttackTimer += Time.deltaTime;
                    }
                }
            }
            else //Searching last known sighting & exclude path finding on top of player
            {
                // Used while the guard is not perceiving the player. The chase block below sets it
                // back to stopDistance whenever its condition holds.
                agent.stoppingDistance = lastSeenStopDst;

                if (drawDebugInfo)
                {
                    Debug.DrawLine(lastSightingLocation, myPositionHead, Color.yellow);
                }
            }
        }

        // This runs even while resumeNormalBehaviours is false. With the default attackMeleeDst of
        // 3, the guard keeps running to the last sighting unless it is within 1 m of the player.
        if (isChasingPlayer && distanceToPlayer > (attackMeleeDst - 2))
        {
            agent.speed = chaseSpeed;
            agent.CalculatePath(lastSightingLocation, pathChecker);

            agent.destination = lastSightingLocation;
            agent.stoppingDistance = stopDistance;
        }

        // Runs every frame whatever the state, so the animator's speed value always reflects
        // actual movement.
        UpdateMoveSpeedNow();

        // KamikazeExplodeNow sets hitPoints to 0, so the ragdoll swap for a kamikaze happens here
        // on the next Update.
        CheckForDeathByLowHealth();

        UpdateSoundVolHack();

        UpdateSearchTimer();

        if (doesPatrol && nextWaypoint != null)
        {
            if (drawDebugInfo)
            {
                Debug.DrawLine(transform.position, nextWaypoint.transform.position, Color.white);
            }
        }
    }
    #endregion

    /// <summary>
    /// Every pathCheckTimerInterval seconds, the path to nextWaypoint is recalculated. A partial
    /// path drops that point and picks another. A complete path becomes the agent's destination. An
    /// invalid path leaves the destination unchanged but still resets speed and stopping distance.
    /// </summary>
    void PatrolToWaypoint()
    {
        pathCheckTimerElapsed += Time.deltaTime;
        if (pathCheckTimerElapsed > pathCheckTimerInterval)
        {
            pathCheckTimerElapsed = 0;
            if (nextWaypoint != null)
            {
                NavMesh.CalculatePath(transform.position, nextWaypoint.transform.position, NavMesh.AllAreas, path);
                if (path.status == NavMeshPathStatus.PathPartial)
                {
                    // Removing the point only affects random selection. A custom route still
                    // follows PatrolPoint links in SetNextPatrolPoint.
                    myPatrolPoints.Remove(nextWaypoint);
                    SetNextPatrolPoint();
                }
                else
                {
                    if (path.status == NavMeshPathStatus.PathComplete)
                    {
                        agent.destination = nextWaypoint.transform.position;
                    }

                    agent.stoppingDistance = stopDistance;
                    agent.speed = walkSpeed;
                }
            }
        }


            // The distance check runs every frame, not only on path-check ticks, so arrival is
            // noticed as soon as the guard is within 3 m.
            if (nextWaypoint != null) {
            distanceToWaypoint = Vector3.Distance(transform.position, nextWaypoint.transform.position);

            if (distanceToWaypoint < 3
                && headingToNextWaypointNow && !waitingAtPatrolPointNow){
                if (agent.isOnNavMesh)
                {
                    // Setting isStopped on an agent that is off the NavMesh raises an error, hence
                    // the guard.
                    agent.isStopped = true;
                }

                headingToNextWaypointNow = false;
                waitingAtPatrolPointNow = true;

                // Even with waiting disabled, the next point is chosen after a 0.1 s delay.
                float timeToStay = 0.1f;

                if (waitAtPatrolPoints)
                {
                    // The float Random.Range includes both ends. With the defaults, the guard
                    // waits anywhere from 0.1 to 4 s.
                    timeToStay = Random.Range(waitAtPatrolPoint_Min, waitAtPatrolPoint_Max);
                }

                Invoke("SetNextPatrolPoint", timeToStay);
            }
        }
    }

    /// <summary>
    /// A custom route reads the PatrolPoint component on the current waypoint, so nextWaypoint must
    /// be non-null and carry one. Random selection may pick the same point again. With no points
    /// left, it gathers again.
    /// </summary>
    void SetNextPatrolPoint()
    {
        if (customPatrolRoute)
        {
           nextWaypoint = nextWaypoint.GetComponent<PatrolPoint>().nextWaypoint;
        } else if (myPatrolPoints.Count > 0)
        { 
           nextWaypoint = myPatrolPoints[Random.Range(0,myPatrolPoints.Count)];
        } else { Debug.Log("Out of valid patrol points: GatherNewWaypoints()AI: " + gameObject.name); GatherNewWaypoints(); }

        // These flags are reset even when no new point was found, so arrival detection stays
        // active for the existing nextWaypoint.
        headingToNextWaypointNow = true;
        waitingAtPatrolPointNow = false;

        if (agent.isOnNavMesh)
        {
            agent.isStopped = false;
        }

        if (playGruntEachPatrolPath)
        {
            // Stop cuts off any clip that is playing, so grunts never stack over idle or other
            // sounds.
            audSrc.Stop();
            audSrc.PlayOneShot(patrolGrunt[Random.Range(0, patrolGrunt.Length)]);
        }
    }

    /// <summary>
    /// Hides the mesh and the light beyond LODOutDistance. Each part is checked for null on its
    /// own, so either may be unassigned.
    /// </summary>
    void UpdateLODLevel()
    {
        if (gameObject.activeInHierarchy)
        {
            if (distanceToPlayer < LODOutDistance && skinMeshRend != null)
            {
                skinMeshRend.enabled = true;
            } else if (skinMeshRend != null)
            {
                skinMeshRend.enabled = false;
            }

            if (distanceToPlayer < LODOutDistance && enemyLightSource != null)
            {
                enemyLightSource.enabled = true;
            }
            else if (enemyLightSource != null)
            {
                enemyLightSource.enabled = false;
            }
        }
    }
   
    /// <summary>
    /// Rebuilds myPatrolPoints from every object tagged "PatrolPoint" that is strictly closer than
    /// waypointsSearchRange.
    /// </summary>
    void GatherNewWaypoints()
    {
        allPatrolPoints = GameObject.FindGameObjectsWithTag("PatrolPoint");

        myPatrolPoints.Clear();
        foreach (GameObject patrolPoint in allPatrolPoints)
        {
            if (Vector3.Distance(patrolPoint.transform.position, transform.position) < waypointsSearchRange)
            {
                myPatrolPoints.Add(patrolPoint);
            }
        }

        // A point is only picked here when none is set. When called from SetNextPatrolPoint, the
        // current nextWaypoint is kept.
        if (nextWaypoint == null && myPatrolPoints.Count > 0)
        {
            SetNextPatrolPoint();
        }
    } 

    void CheckForDeathByLowHealth()
    {
        // Uses ≤ 1, while the damage handlers use < 1. A guard left with exactly 1 hit point dies
        // here on the next frame.
        if (hitPoints <= 1 && isAlive)
        {
            isAlive = false;
            GameObject ragdoll = Instantiate(ragdollObject, transform.position, transform.rotation);
            // Parents the ragdoll to this guard's parent, so the guard must have a parent
            // transform.
            ragdoll.transform.parent = gameObject.transform.parent.transform;
            // Pushes in world space: back along −Z and upward, whatever the guard's facing.
            ragdoll.GetComponentInChildren<Rigidbody>().AddForce(Vector3.back * 10000);
            ragdoll.GetComponentInChildren<Rigidbody>().AddForce(Vector3.up * 25000);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Kills the guard with a ragdoll pushed away from sourcePosition. The isAlive check stops
    /// repeated calls from spawning more ragdolls.
    /// </summary>
    void KillSelf(float force, Vector3 sourcePosition)
    {
        if (isAlive)
        {
            isAlive = false;
            GameObject ragdoll = Instantiate(ragdollObject, transform.position, transform.rotation);
            ragdoll.transform.parent = gameObject.transform.parent.transform;
            Vector3 distanceVector = transform.position - sourcePosition;
            float distanceMag = distanceVector.magnitude;
            // Falloff is 8 minus the distance. A source 3 m away multiplies force by 5, and
            // anything 8 m or more away gives no push.
            float forceFalloff = Mathf.Max(0, 8 - distanceMag);
            ragdoll.GetComponentInChildren<Rigidbody>().AddForce(distanceVector.normalized * force * forceFalloff);

            Destroy(gameObject);
        }
    }

    void UpdateMoveSpeedNow()
    {
        // Metres per second divided by 10. For example, 0.05 m in 0.01 s is 5 m/s, which gives
        // 0.5. Returns 0 while time is paused, to avoid dividing by zero.
        moveSpeed = Time.deltaTime > 0 ? (transform.position - prevPos).magnitude / Time.deltaTime / 10 : 0;
        anim.SetFloat("moveSpeed", moveSpeed);
        prevPos = transform.position;
    }

    /// <summary>
    /// Called by Invoke after attacks and hits. It restarts the agent only while hitPoints is above
    /// zero.
    /// </summary>
    void ResumeNormalBehaviours()
    {
        if (hitPoints > 0)
        {
            resumeNormalBehaviours = true;
            agent.isStopped = false;
        }

        if (hasMeleeAttack)
        {
            // Ends the melee damage window that MeleeAttackNow opened 0.8 s earlier.
            meleeAttackHitbox.enabled = false;
        }
    }

    void PlayIdleSounds()
    {
        // The idle clip plays only while the guard is silent, cannot see the player, is alive and
        // moves at under half its agent speed.
        if (!audSrc.isPlaying && playIdleSounds && !hasLineOfSight && isAlive && moveSpeed < (agent.speed / 2))
        {
            audSrc.PlayOneShot(idle[Random.Range(0, idle.Length)]);
        }
    }

    //--------------------------------------------------------------------------
    #region Attack Methods
    void KamikazeAttackNow()
    {
        // resumeNormalBehaviours stays false from here on, since no ResumeNormalBehaviours is
        // scheduled. The guard stands still until it explodes 0.8 s later.
        anim.SetBool("Kamikaze", true);
        agent.isStopped = true;
        resumeNormalBehaviours = false;
        Invoke("KamikazeExplodeNow", 0.8f);
        audSrc.PlayOneShot(meleeAttack[Random.Range(0, meleeAttack.Length)]);
        // Turning the animator bool back off after 0.1 s makes it act as a brief pulse.
        Invoke("ResetKamikazeFlagNow", 0.1f);
    }

    /// <summary>
    /// Parents the explosion to GAMEPLAY_SCENE so it outlives this guard. Zeroing hitPoints lets
    /// CheckForDeathByLowHealth remove the guard.
    /// </summary>
    void KamikazeExplodeNow()
    {
        GameObject kamikaze = Instantiate(kamikazeExplosion, transform.position, transform.rotation);
        kamikaze.transform.parent = GAMEPLAY_SCENE.transform;
        hitPoints = 0;
    }

    void MeleeAttackNow()
    {
        anim.SetBool("Melee", true);
        // The hitbox stays enabled until ResumeNormalBehaviours disables it.
        meleeAttackHitbox.enabled = true;
        agent.isStopped = true;
        resumeNormalBehaviours = false;
        Invoke("ResumeNormalBehaviours", 0.8f);
        audSrc.PlayOneShot(meleeAttack[Random.Range(0, meleeAttack.Length)]);
        audSrc.PlayOneShot(meleeSwoosh[Random.Range(0, meleeSwoosh.Length)]);
        Invoke("ResetMeleeFlagNow", 0.1f);
    }

    /// <summary>
    /// Pairs with the 0.1 s Invoke in MeleeAttackNow to pulse the animator's "Melee" bool.
    /// </summary>
    void ResetMeleeFlagNow()
    {
        anim.SetBool("Melee", false);
    }

    void ResetKamikazeFlagNow()
    {
        anim.SetBool("Kamikaze", false);
    }

    /// <summary>
    /// Stops the guard, spawns the projectile and throws it toward the player. Behaviour resumes
    /// 0.8 s later. The "Shoot_Single" animator bool is not reset in this method.
    /// </summary>
    void LaunchProjectile()
    {
        if (projectile != null)
        {
            anim.SetBool("Shoot_Single", true);
            agent.isStopped = true;
            resumeNormalBehaviours = false;
            Invoke("ResumeNormalBehaviours", 0.8f);

            // Spawns 1.2 m above the pivot and launchPosOffset metres toward the player, away from
            // the guard's own collider.
            projectileSpawnPosition = transform.position + Vector3.up * 1.2f + (target.position - transform.position).normalized * launchPosOffset;

            GameObject proj = Instantiate(projectile, projectileSpawnPosition, transform.rotation);

            //add a bit of height to direction vector to account for gravity
            proj.GetComponentInChildren<Rigidbody>().AddForce(((target.position + Vector3.up 
                * (distanceToPlayer / heightAimOffsetFactor))
                - projectileSpawnPosition
                ).normalized * launchForce * (1 / Time.fixedDeltaTime));

            //Randomise launch rotation:
            if (addRotationForce)
            {
                // Each torque is drawn evenly from −max/2 to +max/2. With the default 100, that is
                // −50 to 50.
                proj.GetComponentInChildren<Rigidbody>().AddRelativeTorque(transform.forward * (Random.Range(0, projRotMax_Clockwise) - (projRotMax_Clockwise / 2)));
                proj.GetComponentInChildren<Rigidbody>().AddRelativeTorque(transform.right * (Random.Range(0, projRotMax_Forwards) - (projRotMax_Forwards / 2)));
            }

            audSrc.PlayOneShot(rangedAttackTaunt[Random.Range(0, rangedAttackTaunt.Length)]);
        }
        else
        {
            Debug.Log("ERROR: Projectile actor has not been set!");
        }
    }

    /// <summary>
    /// Fades volume at 3.3 per second toward directHearingVolume, or 2.6 per second toward
    /// occludedHearingVolume. Rising from 0.1 to 1 takes about 0.27 s, and the last step can
    /// overshoot the target slightly.
    /// </summary>
    void UpdateSoundVolHack()
    {
        if (hasLineOfHearing && audSrc.volume < directHearingVolume)
        {
            audSrc.volume += 3.3f * Time.deltaTime;
        }

        if (!hasLineOfHearing && audSrc.volume > occludedHearingVolume)
        {
            audSrc.volume -= 2.6f * Time.deltaTime;
        }
    }

    #endregion
    //--------------------------------------------------------------------------
    #region AI Behaviours

    //---------------------------------
    void SetAINeutral()
    {
        // Restores neutral senses and walking speed. It also plays a giveUpSearch clip, including
        // on the call from Start.
        FOV_Current = FOV_Neutral;
        visionDistance_Current = visionDistance_Neutral;
        visionThreshold_Current = visionThreshold_Neutral;
        isChasingPlayer = false;
        audSrc.PlayOneShot(giveUpSearch[Random.Range(0, giveUpSearch.Length)]);
        agent.speed = walkSpeed;
    }

    void SetAIChasing()
    {
        // Widens senses and switches to chaseSpeed. It is called only from the perception block in
        // Update.
        FOV_Current = FOV_Chasing;
        visionDistance_Current = visionDistance_Chasing;
        visionThreshold_Current = visionThreshold_Chasing;
        isChasingPlayer = true;
        agent.speed = chaseSpeed;
    }
    //---------------------------------

    void UpdateSearchTimer()
    {
        // Perception must stay above the threshold with line of sight. Otherwise the timer grows,
        // and with the default 5 s the guard gives up after 5 s without seeing the player.
        if (isChasingPlayer){

            if (playerPerceivedAmount < visionThreshold_Current
                || !hasLineOfSight)
            {
                timer_Search += Time.deltaTime;
            }
            else
            {
                timer_Search = 0;
            }

            if (timer_Search > timer_SearchDuration)
            {
                isChasingPlayer = false;
                SetAINeutral();
            }
        }
    }

    void WasInjured()
    {
        // Sets isChasingPlayer directly rather than through SetAIChasing, so the senses keep their
        // current values. The chase block in Update then applies chaseSpeed. The sighting is the
        // player's exact position, with no playerHeight offset.
        timer_Search = 0;
        if (!isChasingPlayer)
        {
            lastSightingLocation = playerCharacter.transform.position;
            isChasingPlayer = true;
        }
    }

    #endregion
    //--------------------------------------------------------------------------
    #region Hitboxes & Collisions
    private void OnTriggerEnter(Collider other)
    {
        // Explosions are recognised by their instantiated name, which ends in "(Clone)". Damage is
        // dmg_Explosion / max(1, distance): 50 at 4 m gives 12.5, and anywhere within 1 m takes
        // the full 50.
        if (other.gameObject.name == "Explosion(Clone)" && hitPoints > 0)
        {
            Vector3 distanceVector = transform.position - other.transform.position;
            float distanceMag = distanceVector.magnitude;
            // Clamped at 0 so hitPoints never goes negative.
            hitPoints = Mathf.Max(hitPoints - (dmg_Explosion / Mathf.Max(1,distanceMag)), 0);

            WasInjured();
            audSrc.PlayOneShot(hurt[Random.Range(0, hurt.Length)]);
            anim.SetBool("Hit", true);
            agent.isStopped = true;
            resumeNormalBehaviours = false;
            // Hit reactions pause behaviour for takeDmg_AnimDelay seconds, using the same resume
            // path as the attacks.
            Invoke("ResumeNormalBehaviours", takeDmg_AnimDelay);

            GameObject bloodParticles = Instantiate(bloodSplatParticles, other.transform.position, other.transform.rotation);
            // Spins the blood effect to a random yaw around the guard's vertical axis, then pushes
            // it bloodSplat_offset along its own forward.
            bloodParticles.transform.RotateAround(transform.position, Vector3.up, Random.Range(0, 360));
            bloodParticles.transform.Translate(0, 0, bloodSplat_offset);

            if (hitPoints < 1)
            {
                KillSelf(exploderForce, other.transform.position);
            }
        }

        // Same handling with dmg_KamikazeExplosion: 300 at 3 m deals 100. It also uses
        // exploderForce for the ragdoll push.
        if (other.gameObject.name == "KamikazeExplosion(Clone)" && hitPoints > 0)
        {
            Vector3 distanceVector = transform.position - other.transform.position;
            float distanceMag = distanceVector.magnitude;
            hitPoints = Mathf.Max(hitPoints - (dmg_KamikazeExplosion / Mathf.Max(1, distanceMag)), 0);

            WasInjured();
            audSrc.PlayOneShot(hurt[Random.Range(0, hurt.Length)]);
            anim.SetBool("Hit", true);
            agent.isStopped = true;
            resumeNormalBehaviours = false;
            Invoke("ResumeNormalBehaviours", takeDmg_AnimDelay);

            GameObject bloodParticles = Instantiate(bloodSplatParticles, other.transform.position, other.transform.rotation);
            bloodParticles.transform.RotateAround(transform.position, Vector3.up, Random.Range(0, 360));
            bloodParticles.transform.Translate(0, 0, bloodSplat_offset);

            if (hitPoints < 1)
            {
                KillSelf(exploderForce, other.transform.position);
            }
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // Matches objects named exactly "Bullet" and requires them to carry a BulletBehaviour.
        // Non-harmful bullets are ignored.
        if (other.gameObject.name == "Bullet" && hitPoints > 0 && other.gameObject.GetComponent<BulletBehaviour>().isHarmful)
        {
            // A flat 20 per hit, so a guard at 100 hit points dies on the fifth bullet. Unlike
            // explosions, there is no hit animation or stop.
            hitPoints = Mathf.Max(hitPoints - dmg_Bullet,0);

            WasInjured();
            audSrc.PlayOneShot(hurt[Random.Range(0, hurt.Length)]);

            GameObject bloodParticles = Instantiate(bloodSplatParticles, other.transform.position, other.transform.rotation);
            bloodParticles.transform.RotateAround(transform.position, Vector3.up, Random.Range(0, 360));
            bloodParticles.transform.Translate(0, 0, bloodSplat_offset);

            if (hitPoints < 1)
            {
                KillSelf(bulletForce, other.transform.position);
            }
        }

    }
    #endregion

}
