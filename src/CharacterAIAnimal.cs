using UnityEngine;
using UnityEngine.AI; //CRITICAL for AI

public class CharacterAIAnimal : MonoBehaviour {

	private NavMeshAgent agent;
	private RaycastHit hit;
	private Animation anim;
	public float navDistanceRemaining;
	public bool haveReachedTarget;

	public enum State {
		Wander = 0,
		Eat = 1,
		Drink = 2,
		Attack = 3,
		Hit = 4,
		Die = 5,
		Flee = 6,
		Rest = 7
	}
	public State state;

	[Header("POIs")]
	public GameObject[] wanderPoints;
	public GameObject[] foodPoints;
	public GameObject[] waterPoints;
	public GameObject[] fleePoints;
	public GameObject[] restPoints;

	[Header("Debugging info")]
	public GameObject playerCharacter;
	public Transform target;
	public bool drawDebugInfo;
	public bool playerInSight = false;
	Vector3 lastSightingLocation;

	[Header("Animations")]
	public AnimationClip idle;
	public AnimationClip walk;
	public AnimationClip run;
	public AnimationClip attack;
	public AnimationClip hurt;
	public AnimationClip die;

	[Header("Character Attributes")]

	[Header("Movement")]
	public float walkSpeed_Min = 1.0f;
	public float walkSpeed_Max = 3.0f;
	public float walkSpeed = 1.5f;
	public float runSpeed = 8.0f;
	public float sightDistance = 35.0f;
	public float hearingDistance = 15.0f;
	public float minFollowDst = 2f; // Minimum distance from follow target.
	public float attackMeleeDst = 3.0f; //The melee range
	public float lastSeenStopDst = 1.0f; // The limit at which the last seen point is considered reached
	public Vector3 headPosition = new Vector3(0f, 1.5f, 0f); //The offset from the transform.position (in world space)
	public float navDistTimer = 1.0f; //Delay before remainingDistance is checked for a new destination
	public float navDistTimer_BlendTime = 3.0f; //The delay used each time a new destination is set. Recommend that this is ~3 seconds

	[Header("Senses")]
	public float fieldOfViewAngle = 100f; // Angle View of Character

	[Header("Attributes")]
	public float hitPoints = 100.0f; // 0-100
	public float foodLevel = 100.0f; // 0-100
	public float waterLevel = 70.0f; // 0-100
	public float energyLevel = 85.0f; // 0-100

	[Header("Metabolism")]
	public float hungerRate = 1f; // How quickly food level drops per second
	public float thirstRate = 0.4f; // How quickly water level drops per second
	public float tiredRate = 0.1f; // How quickly enery level drops per second

	public bool resumeNormalAnims = true;

	void Start () {
		agent = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animation>();

		// Find all the gameobjects marking points of interest, and assign them to arrays
		wanderPoints = GameObject.FindGameObjectsWithTag("wander");
		foodPoints = GameObject.FindGameObjectsWithTag("food");
		waterPoints = GameObject.FindGameObjectsWithTag("water");
		fleePoints = GameObject.FindGameObjectsWithTag("flee");
		restPoints = GameObject.FindGameObjectsWithTag("rest");

		// Get starting values for needs
		foodLevel = Random.Range(20, 80);
		waterLevel = Random.Range(20, 80);
		energyLevel = Random.Range(20, 80);

		// Randomly set walk speed
		walkSpeed = Random.Range(walkSpeed_Min, walkSpeed_Max);

		agent.stoppingDistance = attackMeleeDst;
		agent.speed = walkSpeed; //CRITICAL
	}



	void Update () {
		// Looks up the player by fixed hierarchy names; a missing PlayerDetectionCollider throws
		// here.
		if (playerCharacter == null) {
			playerCharacter = GameObject.Find("PlayerCharacter");
			target = GameObject.Find ("PlayerCharacter/PlayerDetectionCollider").transform;
		}


		//Update character attributes
		UpdateCharacterNeeds ();

		//If there is still health, scan for the player
		if (hitPoints > 0) {
			CalculateLineOfSight ();
		}

		CheckForThreats ();



		string behaviorState = state.ToString ();
		// Runs the method named after the current state, so every State value needs a method with
		// exactly that name here; Attack, Hit, Die and Rest have none, and the state only reaches
		// Wander, Eat, Drink or Flee.
		Invoke (behaviorState, 0f);

		UpdateAnimsAndBehaviours ();


	}
		
		private void UpdateAnimsAndBehaviours () {
		


		// If the animation has been interrupted by another animation, resume normal animations
		if (!resumeNormalAnims && !anim.isPlaying) {
			resumeNormalAnims = true;
			agent.Resume();
		}

		// if motivated by wading towards a target
		if (resumeNormalAnims && agent.remainingDistance > agent.stoppingDistance) {
			// Exact float comparison works because agent.speed is only ever assigned walkSpeed or
			// runSpeed.
			if (agent.speed == walkSpeed) {
				PlayAnimCrossfade(walk);
			} 
			if (agent.speed == runSpeed) {
				PlayAnimCrossfade(run);
			} 


		} 
	}

	private void UpdateAnimsAndBehavioursOLD () {
		// If the animation has been interrupted by another animation, resume normal animations
		if (!resumeNormalAnims && !anim.isPlaying) {
			resumeNormalAnims = true;
			agent.Resume();
		}

		// If it is not stuck or blending an animation, resume natural motivations
		if (resumeNormalAnims) {
			if (playerInSight) {
				if (agent.remainingDistance > attackMeleeDst) {
					PlayAnimCrossfade(walk);
				} else {
					PlayAnimCrossfade(attack);
				}
			} else if (agent.remainingDistance > lastSeenStopDst) {
				PlayAnimCrossfade(walk);
			} else {
				PlayAnimCrossfade(idle);
			}
		}
	}


	void Wander() {
		if (resumeNormalAnims) {UpdateNavDistanceRemaining();}

		if (haveReachedTarget) {
			Debug.Log ("Wandered.");
			resumeNormalAnims = false;
			//Stop the animation motivations for the remainder of the idle lingering
			PlayAnimCrossfade(idle);
			// The idle linger lasts 4 seconds; resumeNormalAnims stays false until
			// CheckForNewBehaviourState picks the next goal and sets it back to true.
			Invoke("CheckForNewBehaviourState", 4f);
			haveReachedTarget = false;
		}
	}

	void Eat() {
		if (resumeNormalAnims) {UpdateNavDistanceRemaining();}

		if (haveReachedTarget) {
			foodLevel += 30f;
			Debug.Log ("Eaten.");
			resumeNormalAnims = false;
			PlayAnimCrossfade(idle);
			Invoke("CheckForNewBehaviourState", 4f);
			haveReachedTarget = false;
		}
	}

	void Drink() {
		if (resumeNormalAnims) {UpdateNavDistanceRemaining();}

		if (haveReachedTarget) {
			waterLevel += 70f;
			Debug.Log ("Drank.");
			resumeNormalAnims = false;
			PlayAnimCrossfade(idle);
			Invoke("CheckForNewBehaviourState", 4f);
			haveReachedTarget = false;
		}
	}

	void Flee() {
		if (resumeNormalAnims) {UpdateNavDistanceRemaining ();}

		if (haveReachedTarget) {
			Debug.Log ("Reached FLEE point.");
			resumeNormalAnims = false;
			PlayAnimCrossfade(idle);
			Invoke("CheckForNewBehaviourState", 4f);
			haveReachedTarget = false;
		}

	}





	void CheckForThreats() {


		//if Player inSight, or Player is too close without being in sight (hearing distance)
		if (state != State.Flee) {
			// Hearing needs no sight: within hearingDistance (15 by default) the animal flees even
			// when the player is behind it or hidden.
			if ((playerInSight && Vector3.Distance (transform.position, target.position) < sightDistance)
			    || Vector3.Distance (transform.position, target.position) < hearingDistance) {

				agent.speed = runSpeed;
				// Each POI array must hold at least one tagged object; Random.Range with an int
				// upper bound excludes it, so this picks index 0 to Length-1.
				agent.destination = fleePoints [Random.Range (0, fleePoints.Length)].gameObject.transform.position;
				state = State.Flee;
				haveReachedTarget = false;
				navDistTimer = navDistTimer_BlendTime;
				Debug.Log ("FLEE now!");
			}
		}
	}




	void AttackPlayer () {
		if (playerInSight) {
			if (Vector3.Distance (transform.position, target.position) < sightDistance && Vector3.Distance (transform.position, target.position) > minFollowDst) {
				//move towards the target
				agent.destination = lastSightingLocation;
				agent.stoppingDistance = attackMeleeDst;
			}
		} else {
			agent.destination = wanderPoints [1].gameObject.transform.position;
			agent.stoppingDistance = lastSeenStopDst;
		}
	}


	/// <summary>
	/// Thirst is checked before hunger, so a thirsty animal drinks first even if it is also hungry;
	/// wandering happens only when neither is below 70.
	/// </summary>
	void CheckForNewBehaviourState () {
		CheckForThirsty ();
		if (state == State.Drink) {
			return;
		}
		CheckForHungry ();
		if (state == State.Eat) {
			return;
		}
		CheckForWander ();
	}

	void CheckForHungry () {
		if (foodLevel < 70f) {
			agent.destination = foodPoints [Random.Range (0, foodPoints.Length)].gameObject.transform.position;
			state = State.Eat;
			haveReachedTarget = false;
			navDistTimer = navDistTimer_BlendTime;
			Debug.Log ("Going to EAT.");
			resumeNormalAnims = true;
			agent.speed = walkSpeed;
		} else {
			state = State.Wander;
		}
	}

	void CheckForThirsty () {
		if (waterLevel < 70f) {
			agent.destination = waterPoints [Random.Range (0, waterPoints.Length)].gameObject.transform.position;
			state = State.Drink;
			haveReachedTarget = false;
			navDistTimer = navDistTimer_BlendTime;
			Debug.Log ("Going to DRINK.");
			resumeNormalAnims = true;
			agent.speed = walkSpeed;
		} else {
			state = State.Wander;
		}
	}

	void CheckForWander () {
		agent.destination = wanderPoints [Random.Range (0, wanderPoints.Length)].gameObject.transform.position;
		state = State.Wander;
		haveReachedTarget = false;
		navDistTimer = navDistTimer_BlendTime;
		Debug.Log ("Going to WANDER.");
		resumeNormalAnims = true;
		agent.speed = walkSpeed;
	}




	void CalculateLineOfSight () {
		// If the linecast hits nothing, playerInSight keeps its previous value.
		if (Physics.Linecast (transform.position + headPosition, target.position, out hit)) //Find if anything with a collider lies between the character's head position and the target
		{
			// Matches by collider name, so any other collider with the same name also counts as
			// the player.
			if (target.GetComponentInChildren<Collider> ().name == hit.collider.name) //Finds if the thing hit is the player character collider
			{
				// Compares against the full angle from forward, so 100 degrees here allows sight
				// up to 100 degrees either side.
				if (Vector3.Angle (target.position - transform.position, transform.forward) <= fieldOfViewAngle) //If if is the player, see if it's within the direction the character is facing (world space)
				{
					if (drawDebugInfo) {
						Debug.DrawLine (target.position, transform.position + headPosition, Color.green);
					}
					playerInSight = true;
					lastSightingLocation = target.transform.position;
				} else {
					playerInSight = false;
					if (drawDebugInfo) {
						Debug.DrawLine (target.position, transform.position + headPosition, Color.blue);
					}
				}
			} else {
				if (drawDebugInfo) {
					Debug.DrawLine (target.position, transform.position + headPosition, Color.red);
				}
				playerInSight = false;
			}
		}
	}



	void UpdateCharacterNeeds () {
		// Levels are never clamped; they keep falling below 0, and eating or drinking can push
		// them above 100, e.g. 60 water plus 70 gives 130.
		foodLevel -= hungerRate * Time.deltaTime;
		waterLevel -= thirstRate * Time.deltaTime;
		energyLevel -= tiredRate * Time.deltaTime;
	}

	// One of the big issues is that the remainingDistance only has a value when the navmesh has chosen a new direction.. need to wait until it is there
	void UpdateNavDistanceRemaining () {
		// remainingDistance is not meaningful until the agent has computed a path, so arrival
		// checks wait out the timer; each new destination resets it to navDistTimer_BlendTime.
		if (navDistTimer > 0) {
			navDistTimer -= Time.deltaTime; //basically pausing all actions until a valid distance is received
		} else {
			navDistanceRemaining = agent.remainingDistance;
			// Arrival uses agent.stoppingDistance, which Start sets to attackMeleeDst, so a point
			// counts as reached 3 units short by default.
			if (!haveReachedTarget && navDistanceRemaining <= agent.stoppingDistance) {
				haveReachedTarget = true;
			}
		}
	}



	// Allows animations to play by providing the animation clip to be played as an argument
	void PlayAnim (AnimationClip animClip) {
		if (animClip == null) {
			anim.Stop ();
		} else {
			anim.Play (animClip.name);
		}
	}

	// Allows animations to play using blending by providing the animation clip to be played as an argument
	void PlayAnimCrossfade (AnimationClip animClip) {
		if (animClip == null) {
			anim.Stop();
		} else {
			anim.CrossFade (animClip.name);
		}
	}

	// Handles collision with a bullet.
	void OnCollisionEnter(Collision other) {
		if (other.gameObject.name == "Bullet(Clone)") {
			// Damage is applied only while alive; the second check below still runs in the same
			// call, so the killing shot also triggers death.
			if (hitPoints > 0) {
				hitPoints -= 10f;
				PlayAnimCrossfade (hurt);
				agent.Stop (); //CRITICAL
				resumeNormalAnims = false;
			} 

			if (hitPoints <= 0) {
				PlayAnimCrossfade (die);
				// Disabling the agent, collider and this script stops movement, further bullet hits
				// and the pending goals before the object is destroyed 5 seconds later.
				GetComponent<NavMeshAgent>().enabled = false; //CRITICAL
				GetComponent<CapsuleCollider>().enabled = false; //CRITICAL
				enabled = false;
				CancelInvoke();
				Destroy (gameObject, 5f);
			}
		}
	}

}
