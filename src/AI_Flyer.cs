using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Hovering enemy driven by distance, view angle and the light meter reading. It patrols to random
/// points, chases once it sees the player, fires projectiles and dies into a ragdoll.
/// </summary>
public class AI_Flyer : MonoBehaviour {

    //General
    [Header("State")]
    public bool drawDebugInfo;
    public bool hasLineOfSight;
    public bool hasLineOfHearing;

    public bool hasDetectedPlayer;
    public bool hasPerceptionOfPlayer;
    public float playerPerceivedAmount;

    public float distanceToPlayer;

    public bool isChasingPlayer;
    public float timer_Search;
    public float timer_SearchDuration = 5.0f;

    public bool playIdleSounds;
    float pathCheckTimerElapsed;
    float defaultSpeed;
    RaycastHit hit;



    [Header("Necessities")]
    public float pathCheckTimerInterval = 1.0f;
    public float motorRPM = 100.0f;
    public int dmg_KamikazeExplosion = 300;
    public int dmg_Explosion = 50;
    public int dmg_Bullet = 20;

    Animator anim;
    AudioSource audSrc;
    Rigidbody rb;
    [Header("Flying Related")]
    public LayerMask groundCheckLayer = -1;
    public float groundCheckDist = 3.0f;
    public float moveForce = 1.0f;
    public float rotateTorque = 1.0f;
    float moveSpeed;
    Vector3 prevPos;
    Transform currentTransform;
    Transform uprightTransform;

    public float hoverHeight = 4.0f;
    public float hoverForce = 5.0f;
    public float hoverDamp = 0.5f;
    public float rightingTorque = 30f;

    public bool isAlive = true;
    public bool resumeNormalBehaviours = true;
    public float hitPoints = 100.0f;

    // Character Update
    [Header("Character Movement & Attributes")]
    public float chaseSpeed = 8.0f;
    public float walkSpeed = 3f;
    public float minFollowDst = 2f;
    public float stopDistance = 2f;
    public float attackMeleeDst = 3f;
    public float attackRangedDst = 20f;
    public float lastSeenStopDst = 1f;
    public float takeDmg_AnimDelay = 0.4f;
    public float waypointScanRange = 10.0f;
    public float patrolMoveForce = 5.0f;

    public List<GameObject> myPatrolPoints = new List<GameObject>();
    public float waypointsSearchRange = 100.0f;
    public bool waitAtPatrolPoints = true;
    public float waitAtPatrolPoint_Min = 0.1f;
    public float waitAtPatrolPoint_Max = 4f;
    public bool playGruntEachPatrolPath = true;

    public float FOV_Neutral = 250.0f;
    public float FOV_Chasing = 360.0f;
    public float FOV_Searching = 250.0f;
    public float visionDistance_Neutral = 80.0f;
    public float visionDistance_Chasing = 160.0f;
    public float visionDistance_Searching = 160.0f;
    public float visionThreshold_Neutral = 0.06f;
    public float visionThreshold_Chasing = 0.03f;
    public float visionThreshold_Searching = 0.03f;

    //Patrolling
    [Header("Patrolling")]
    public bool doesPatrol;
    public GameObject[] allPatrolPoints;
    public GameObject nextWaypoint;
    public Vector3 nextWaypointPos;
    public float distanceToWaypoint;
    public bool headingToNextWaypointNow;           //Am I currently going towards the end spot?

    [Header("Senses")]
    public float FOV_Current;
    public float visionDistance_Current;
    public float visionThreshold_Current;

    [Header("Abilities")]
    public bool hasMeleeAttack;
    public bool hasRangedAttack;
    public bool hasKamikazeAttack;

    [Header("Audio Clips")]
    public AudioClip[] idle;
    public AudioClip[] sight;
    public AudioClip[] giveUpSearch;
    public AudioClip[] hurt;
    public AudioClip[] meleeAttack;
    public AudioClip[] rangedAttack;
    public AudioClip[] rangedAttackTaunt;
    public AudioClip[] patrolGrunt;

    [Header("Audio")]
    public float directHearingVolume = 1.0f;
    public float occludedHearingVolume = 0.1f;

    // Refs
    [Header("References")]
    public GameObject playerCharacter;
    public Transform target;
    Vector3 myPositionHead;
    Vector3 lastSightingLocation;
    public LightMeter lightMeter;

    [Header("Monster Specifics")]
    public GameObject ragdollObject;
    public GameObject kamikazeExplosion;

    [Header("Melee Attacks")]
    public Collider meleeAttackHitbox;
    public float meleeAttackInterval = 2.0f;
    float meleeAttackTimer;

    [Header("Ranged Attacks")]
    public GameObject projectile;
    public float rangedAttackInterval = 3.0f;
    public float launchForce = 1000.0f;
    public float heightAimOffsetFactor = 8.0f;
    public float launchPosOffset = 0.8f;
    Vector3 projectileSpawnPosition;
    public bool addRotationForce;
    public float projRotMax_Clockwise = 100.0f;
    public float projRotMax_Forwards = 100.0f;
    float rangedAttackTimer;
    
    void Start() {
        anim = GetComponent<Animator>();
        audSrc = GetComponent<AudioSource>();
        lightMeter = GameObject.Find("LightMeter").GetComponent<LightMeter>();

        rb = GetComponent<Rigidbody>();
        currentTransform = transform;
        myPositionHead = transform.position;

        SetAINeutral();

        //Invokes the Idle noises at a randomised time, and then loops at a random time thereafter
        InvokeRepeating("PlayIdleSounds", UnityEngine.Random.Range(5, 10), UnityEngine.Random.Range(9, 16));

        GatherNewWaypoints();
    }

    void Update() {
        //Sync our audio playback to the timescale
        audSrc.pitch = Time.timeScale;

        Hover();

        //If I am patrolling, head towards next waypoint if I have one OR create a new waypoint
        if (doesPatrol)  {
            if (nextWaypointPos != Vector3.zero) {
                PatrolToWaypoint();
            } else {
                CreateFreshWaypoint();
            }
        }

        if (playerCharacter == null) {
            playerCharacter = GameObject.Find("PlayerCharacter");
            target = GameObject.Find("PlayerCharacter/PlayerDetectionCollider").transform;
        }

        if (isAlive && resumeNormalBehaviours) {
            distanceToPlayer = Vector3.Distance(transform.position, target.position);
            // Perception falls linearly to zero at the vision distance, scaled by light. At 80
            // range, 30 away and light 0.5, the reading is (80-30)*0.5 = 25.
            playerPerceivedAmount = (visionDistance_Current - Mathf.Min(distanceToPlayer, visionDistance_Current)) * lightMeter.lightMeterOutput;

            myPositionHead = transform.position;

            //Detect if I can see the player
            if (Physics.Linecast(myPositionHead, target.position, out hit)) {
                // Matching by collider name means any other collider sharing that name also counts
                // as a clear line to the player.
                if (target.GetComponentInChildren<Collider>().name == hit.collider.name) {
                    //Player in sound proximity
                    hasLineOfHearing = true;

                    //If player wasn't detected, check if within cone of vision
                    if (playerPerceivedAmount > visionThreshold_Current && Vector3.Angle(target.position - myPositionHead, transform.forward) <= FOV_Current / 2) {
                        if (drawDebugInfo) {
                            Debug.DrawLine(target.position, myPositionHead, Color.green);
                        }

                        //If this is the first time detecting, play roar 
                        if (!hasDetectedPlayer) {
                            // Throws if the sight array is empty, because Random.Range(0, 0)
                            // returns 0.
                            audSrc.PlayOneShot(sight[UnityEngine.Random.Range(0, sight.Length)]);
                            hasDetectedPlayer = true;
                        }

                        //Player has previously been detected, now there is line of sight for certain
                        if (hasDetectedPlayer) {
                            hasLineOfSight = true;
                            hasPerceptionOfPlayer = true;

                            //I only chase if I have had a decent clear look at the player
                            if (!isChasingPlayer && playerPerceivedAmount > visionThreshold_Current) {
                                SetAIChasing();
                            }
                        }

                        lastSightingLocation = target.transform.position;
                    } else {
                        //If heard, not see
                        if (drawDebugInfo) {
                            Debug.DrawLine(target.position, myPositionHead, Color.blue);
                        }
                        hasPerceptionOfPlayer = false;
                    }
                } else {
                    if (drawDebugInfo) {
                        Debug.DrawLine(target.position, myPositionHead, Color.red);
                    }

                    //Player out of proximity
                    hasLineOfSight = false;
                    hasLineOfHearing = false;
                }
            }

            // Attacks only run while chasing with line of sight. Each timer keeps counting between
            // shots, so the first shot can come as soon as its interval has passed.
            if (playerPerceivedAmount > visionThreshold_Current && isChasingPlayer && hasLineOfSight) {
                if (hasKamikazeAttack) {
                    if (distanceToPlayer < attackMeleeDst) {
                        // This branch resets nothing, so with kamikaze set the melee timer only
                        // grows while the player is out of melee range.
                        if (Vector3.Angle(target.position - myPositionHead, transform.forward) <= 90) {
                        }
                    } else {
                        // Together with the hasMeleeAttack branch, this can advance the melee
                        // timer twice in one frame.
                        meleeAttackTimer += Time.deltaTime;
                    }
                }

                if (hasMeleeAttack) {
                    if (meleeAttackTimer > meleeAttackInterval && distanceToPlayer < attackMeleeDst) {
                        if (Vector3.Angle(target.position - myPositionHead, transform.forward) <= 90) {
                            meleeAttackTimer = 0;
                        }
                    } else {
                        meleeAttackTimer += Time.deltaTime;
                    }
                }

                if (hasRangedAttack) {
                    if (rangedAttackTimer > rangedAttackInterval && distanceToPlayer < attackRangedDst) {
                        if (Vector3.Angle(target.position - myPositionHead, transform.forward) <= 90) {
                            LaunchProjectile();
                            rangedAttackTimer = 0;
                        }
                    } else {
                        rangedAttackTimer += Time.deltaTime;
                    }
                }
            } else {
                if (drawDebugInfo) {
                    Debug.DrawLine(lastSightingLocation, myPositionHead, Color.yellow);
                }
            }
        }

        // These run even when dead or paused, so volume fading and the search timer carry on
        // during attack and hit pauses.
        UpdateMoveSpeedNow();
        CheckForDeathByLowHealth();
        UpdateSoundVolHack();

        //Monster perception wears off over time, the culminating player perceived amount (detection level) times this wearing down timer with stop it being detected
        UpdateSearchTimer();


        if (doesPatrol && drawDebugInfo)
        {
            Debug.DrawLine(transform.position, nextWaypointPos, Color.white);
        }
    }

    void Hover() {
        RaycastHit hit;
        Ray ray = new Ray(transform.position, -Vector3.up);

        if (Physics.Raycast(ray, out hit)) {
            // Lift is applied only when below hoverHeight, so a drone above that height relies on
            // gravity to come down.
            float heightError = hoverHeight - hit.distance;

            if (heightError > 0) {
                float upwardSpeed = rb.velocity.y;
                // This is a damped spring. With error 2, force 5, damp 0.5 and vertical speed 4,
                // lift is 2*5 - 4*0.5 = 8.
                float lift = heightError * hoverForce - upwardSpeed * hoverDamp;
                rb.AddForce(lift * Vector3.up);
            }
        }

        //Stay level, pt1
        if (Mathf.Abs(Mathf.Repeat(currentTransform.rotation.eulerAngles.x, 360) - 360) < 180) {
            rb.AddTorque(Vector3.right * rightingTorque * Time.deltaTime);
        } else if(Mathf.Abs(Mathf.Repeat(currentTransform.rotation.eulerAngles.x, 360) - 360) > 180){
            rb.AddTorque(Vector3.right * -rightingTorque * Time.deltaTime);
        }

        //Stay level, pt2
        if (Mathf.Abs(Mathf.Repeat(currentTransform.rotation.eulerAngles.z, 360) - 360) < 180) {
            rb.AddTorque(Vector3.forward * rightingTorque * Time.deltaTime);
        } else if (Mathf.Abs(Mathf.Repeat(currentTransform.rotation.eulerAngles.z, 360) - 360) > 180) {
            rb.AddTorque(Vector3.forward * -rightingTorque * Time.deltaTime);
        }
    }

    void PatrolToWaypoint() {
        //If my waypoint is not a zero vector, go there
        if (nextWaypointPos != Vector3.zero) {
            // Keeping the look target at our own height stops the drone pitching toward higher or
            // lower waypoints.
            Vector3 LookAtThis = new Vector3(nextWaypointPos.x, transform.position.y, nextWaypointPos.z);
            transform.LookAt(LookAtThis);
            
            // The force grows with distance and is not clamped, so far waypoints pull hard.
            Vector3 patrolForce = ((nextWaypointPos - transform.position) * (Time.deltaTime * patrolMoveForce));

            // The NaN guard keeps the rigidbody from being corrupted by a bad force.
            if (!float.IsNaN(patrolForce.x) && !float.IsNaN(patrolForce.y) && !float.IsNaN(patrolForce.z)) {
                rb.AddForce(patrolForce);                
            } else {
                Debug.Log("Caught NaN on a Drone move Vector3 force: " + patrolForce);
            }       


            //Simulated Collider, hover
            RaycastHit hit;
            Ray ray = new Ray(transform.position, -Vector3.up);
            if (Physics.Raycast(ray, out hit)) {
                // Height error here is measured against the waypoint, not the ground. The raycast
                // only requires that there is ground below.
                float heightError = nextWaypointPos.y - transform.position.y;


                if (heightError > 0) {                    
                    float upwardSpeed = rb.velocity.y;
                    float lift = heightError * hoverForce - upwardSpeed * hoverDamp;

                    rb.AddForce(lift * Vector3.up);
                }
            }
        }



        //Tests if we have reached our patrol point
        CheckIfReachedWaypoint();
    }

    void CheckIfReachedWaypoint() {
        if (nextWaypointPos != Vector3.zero) {
            distanceToWaypoint = Vector3.Distance(transform.position, nextWaypointPos);

            //If I just reached my waypoint, reset waypoint
            if (distanceToWaypoint < 5 && headingToNextWaypointNow) {
                // Zeroing the position makes Update create a new waypoint next frame. The delayed
                // Invoke only re-arms the arrival check.
                nextWaypointPos = Vector3.zero;
                headingToNextWaypointNow = false;

                // When waiting is off there is still a 0.1 second delay before arrival can be
                // detected again.
                float nextPatrolPointDelay = 0.1f;

                if (waitAtPatrolPoints) {
                    nextPatrolPointDelay = UnityEngine.Random.Range(waitAtPatrolPoint_Min, waitAtPatrolPoint_Max);
                }

                Invoke("SetNextPatrolPoint", nextPatrolPointDelay);
            }
        }
    }

    void SetNextPatrolPoint() {
        headingToNextWaypointNow = true;

        if (playGruntEachPatrolPath) {
            audSrc.Stop();
            audSrc.PlayOneShot(patrolGrunt[UnityEngine.Random.Range(0, patrolGrunt.Length)]);
        }
    }

    /// <summary>
    /// The new point is a random cube of ±waypointScanRange around the player when chasing,
    /// otherwise around ourselves.
    /// </summary>
    void CreateFreshWaypoint() {
        //Set chase behaviours (just go to player)
        if (isChasingPlayer) {
            //Go towards the player and search there
            nextWaypointPos = new Vector3(playerCharacter.transform.position.x + UnityEngine.Random.Range(-waypointScanRange, waypointScanRange), playerCharacter.transform.position.y + UnityEngine.Random.Range(-waypointScanRange, waypointScanRange), playerCharacter.transform.position.z + UnityEngine.Random.Range(-waypointScanRange, waypointScanRange));
        } else {
            //If we reach this point, and our next waypoint is null, quickly find a new spot and set it immediately
            nextWaypointPos = new Vector3(transform.position.x + UnityEngine.Random.Range(-waypointScanRange, waypointScanRange), transform.position.y + UnityEngine.Random.Range(-waypointScanRange, waypointScanRange), transform.position.z + UnityEngine.Random.Range(-waypointScanRange, waypointScanRange));                    
        }

        //If the random waypoint position is removed from a wall (our current position) by more than the hit distance, set the waypoint to zero again
        if (Physics.Linecast(myPositionHead, nextWaypointPos, out hit)) {
            // Vector3.zero doubles as "no waypoint", so a target at the exact world origin can
            // never be used.
            if (hit.distance < Vector3.Distance(nextWaypointPos, transform.position)) {
                nextWaypointPos = Vector3.zero;
            }
        }
    }

    //Method to find all the waypoints nearby that can serve as destinations for walking around
    void GatherNewWaypoints() {
        Debug.Log("Updating WAYPOINTS.");

        // Find all PatrolPoints in the scene
        allPatrolPoints = GameObject.FindGameObjectsWithTag("PatrolPoint");

        //First clear the list, in case we have changed waypoint search strategy (e.g. changed search range during play session)
        myPatrolPoints.Clear();

        //Go through all patrol points, test if they are within waypointsSearchRange, and add them to my local waypoints
        foreach (GameObject item in allPatrolPoints) {
            if (Vector3.Distance(item.transform.position, transform.position) < waypointsSearchRange) {
                myPatrolPoints.Add(item);
            }
        }

        //One time, create a new waypoint immediately
        if (nextWaypoint == null) {
            SetNextPatrolPoint();
        }
        
    }

    //Destroy character an instantiate a ragdoll body for comedy value and impact
    void CheckForDeathByLowHealth() {
        // A threshold of 1 rather than 0 catches fractional leftovers. Damage clamps at 0, so the
        // check is always reached.
        if (hitPoints <= 1 && isAlive) {
            isAlive = false;

            //Instantiate the ragdoll so there is some clump of body hanging around
            GameObject ragdoll = Instantiate(ragdollObject, transform.position, transform.rotation);
            // Forces are applied to the first child rigidbody only, and relative to the ragdoll's
            // own orientation.
            ragdoll.GetComponentInChildren<Rigidbody>().AddRelativeForce(Vector3.back * 30000);
            ragdoll.GetComponentInChildren<Rigidbody>().AddRelativeForce(Vector3.up * 15000);


            GameObject.Destroy(gameObject);

        }

    }

    void UpdateMoveSpeedNow () {
        // Speed comes from the distance moved per frame, divided by 10 for the animator. Moving
        // 0.5 in a 1/60 second frame gives 30/10 = 3.
        moveSpeed = Time.deltaTime > 0 ? (transform.position - prevPos).magnitude / Time.deltaTime / 10 : 0;
        anim.SetFloat("moveSpeed", moveSpeed);
        prevPos = transform.position;
    }

    //For attacking, we set this when the attack is invoked
    void ResumeNormalBehaviours () {

        // If hit points are at 0, behaviours stay paused for good.
        if (hitPoints > 0) {
            resumeNormalBehaviours = true;
        }

        //Disable melee but leave ranged since it pauses
        if (hasMeleeAttack) {
            // Needs meleeAttackHitbox assigned whenever hasMeleeAttack is set.
            meleeAttackHitbox.enabled = false;
        }
            
    }

    void PlayIdleSounds() {        
        //Only play idle noises when we are NOT responding to sounds already AND we haven't detected the player yet
        if (!audSrc.isPlaying && playIdleSounds && !hasLineOfSight && isAlive) {
            audSrc.PlayOneShot(idle[UnityEngine.Random.Range(0, idle.Length)]);
        }
    }

    void SetAINeutral() {
        FOV_Current = FOV_Neutral;
        visionDistance_Current = visionDistance_Neutral;
        visionThreshold_Current = visionThreshold_Neutral;

        isChasingPlayer = false;

        //Play sound
        audSrc.PlayOneShot(giveUpSearch[UnityEngine.Random.Range(0, giveUpSearch.Length)]);
    }

    void SetAIChasing() {
        FOV_Current = FOV_Chasing;
        visionDistance_Current = visionDistance_Chasing;
        visionThreshold_Current = visionThreshold_Chasing;

        isChasingPlayer = true;
    }

    

    void LaunchProjectile() {        
        if (projectile != null) {
            anim.SetBool("Shoot_Single", true);
            resumeNormalBehaviours = false;
            // Pauses perception and attacks for 0.8 seconds while the shoot animation plays.
            Invoke("ResumeNormalBehaviours", 0.8f);

            // The spawn point is raised 1.2 and pushed launchPosOffset toward the target so the
            // projectile clears the drone's own body.
            projectileSpawnPosition = transform.position + (Vector3.up * 1.2f) + ((target.position - transform.position).normalized * launchPosOffset);
            GameObject proj = Instantiate(projectile, projectileSpawnPosition, transform.rotation);

            // Multiplying by 1/fixedDeltaTime makes the one-off force work like an impulse of
            // launchForce. The aim is raised by distance/heightAimOffsetFactor to allow for drop,
            // so 16 away with factor 8 aims 2 higher.
            proj.GetComponentInChildren<Rigidbody>().AddForce(((target.position + (Vector3.up * (distanceToPlayer / heightAimOffsetFactor))) - projectileSpawnPosition).normalized * launchForce * (1/Time.fixedDeltaTime));

            if (addRotationForce) {
                // Random torque centred on zero, within ±half of each maximum.
                proj.GetComponentInChildren<Rigidbody>().AddRelativeTorque(transform.forward * (UnityEngine.Random.Range(0f, projRotMax_Clockwise) - (projRotMax_Clockwise/2f)));
                //BELOW DOES A BACKFLIP
                proj.GetComponentInChildren<Rigidbody>().AddRelativeTorque(transform.right * (UnityEngine.Random.Range(0f, projRotMax_Forwards) - (projRotMax_Forwards/2f)));
            }

            //Play taunt sound on launch for the shot fired effect
            audSrc.PlayOneShot(rangedAttackTaunt[UnityEngine.Random.Range(0, rangedAttackTaunt.Length)]);

        } else {
            Debug.Log("ERROR: Projectile actor has not been set!");
        }
    }

    void UpdateSoundVolHack() {
        //Fade the volume up when the player can be heard directly and down when occluded
        if (hasLineOfHearing && audSrc.volume < directHearingVolume) {
            // Fades at different rates, up 3.3 and down 2.6 per second. The volume can overshoot
            // the target by up to one frame's step.
            audSrc.volume += 3.3f * Time.deltaTime;
        }

        if (!hasLineOfHearing && audSrc.volume > occludedHearingVolume) {
            audSrc.volume -= 2.6f * Time.deltaTime;
        }
    }

    void UpdateSearchTimer() {
        // if I HAD a player connotation before in this session, update the timer every frame
        if (isChasingPlayer) {
            // When not chasing, the timer keeps its last value. Only a clear sighting or an injury
            // resets it.
            if (playerPerceivedAmount < visionThreshold_Current || !hasLineOfSight) {
                timer_Search += Time.deltaTime;
            } else {
                //if I have detected the player again, I reset the timer
                timer_Search = 0;
            }

            //If the timer has reached the search duration, the enemy will give up looking for the player - he will cease to be interested because he can't find a lead
            if (timer_Search > timer_SearchDuration) {
                isChasingPlayer = false;
                SetAINeutral();
            }
        }
    }

    void WasInjured() {
        // Reset your own search timer
        timer_Search = 0;

        //If I was injured while I wasn't previously chasing, chase towards the player
        if (!isChasingPlayer) {
            lastSightingLocation = playerCharacter.transform.position;

            // Chase that place
            isChasingPlayer = true;
        }
    }

    private void OnCollisionEnter(Collision other) {
        // Damage sources are matched by instance name, so spawned explosions must keep Unity's
        // default "(Clone)" suffix.
        if (other.gameObject.name == "Explosion(Clone)" && hitPoints > 0) {
            hitPoints = Mathf.Max(hitPoints - dmg_Explosion, 0);
            WasInjured();
            audSrc.PlayOneShot(hurt[UnityEngine.Random.Range(0, hurt.Length)]);
            anim.SetBool("Hit", true);
            resumeNormalBehaviours = false;
            Invoke("ResumeNormalBehaviours", takeDmg_AnimDelay);            
        }

        if (other.gameObject.name == "KamikazeExplosion(Clone)" && hitPoints > 0) {
            hitPoints = Mathf.Max(hitPoints - dmg_KamikazeExplosion, 0);
            WasInjured();
            audSrc.PlayOneShot(hurt[UnityEngine.Random.Range(0, hurt.Length)]);
            anim.SetBool("Hit", true);
            resumeNormalBehaviours = false;
            Invoke("ResumeNormalBehaviours", takeDmg_AnimDelay);
        }

        // Needs a BulletBehaviour on any object named "Bullet". Spent bullets, with isHarmful
        // false, do no damage.
        if (other.gameObject.name == "Bullet" && hitPoints > 0 && other.gameObject.GetComponent<BulletBehaviour>().isHarmful) {
            hitPoints = Mathf.Max(hitPoints - dmg_Bullet, 0);
            WasInjured();
            audSrc.PlayOneShot(hurt[UnityEngine.Random.Range(0, hurt.Length)]);
        }
    }
}
