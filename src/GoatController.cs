/*
 * Drives a physics-based player goat through a state machine held in the single `state` field.
 * Public commands (Run, Walk, Jump, Explode, BecomeIdle, Hit) change that state and play clips.
 * FixedUpdate reads the state on every physics step to set velocity or apply forces, and delayed
 * coroutines move timed states on: jump up to jump down, exploding to exploding-down, and howl
 * back to idle. Terrain collisions end a fall, and hitting an object named "Gas_Tank" later pushes
 * nearby objects. Hit turns a struck object's name into a score, a sound, effects and mission
 * progress. Start must fill the clip-name list before PlayAnimation can run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class GoatController : MonoBehaviour {
	// Reference to the model
	public GameObject model;
	/// <summary>
	/// Hit effects: bloodEffect is instantiated as a new copy on each use, while the other five are
	/// scene objects toggled off then on to restart, then hidden by a coroutine.
	/// </summary>
	public GameObject bloodEffect;
	public GameObject shockEffect;
	public GameObject leavesEffect;
	public GameObject box2Effect;
	public GameObject redBarrelEffect;
	public GameObject box1Effect;
	
	/// <summary>
	/// The x part is a turn rate in degrees per second around the y-axis, and the y part is forward
	/// speed. Run and Walk store it on every call, and FixedUpdate and Speed read it.
	/// </summary>
	private Vector2 movingVec = Vector2.zero;
	/// <summary>
	/// FixedUpdate picks its force rule from this value; Death, Exploding and ExplodingDown make
	/// Run, Walk and Explode ignore the call.
	/// </summary>
	public enum GoatState {
		kGoatStateIdle = 0,
		kGoatStateWalking = 1,
		kGoatStateRunning = 2,
		kGoatStateDeath = 3,
		kGoatStateTurnLeft = 4,
		kGoatStateTurnRight = 5,
		kGoatStateAttack = 6,
		kGoatStateAngry = 7,
		kGoatStateJumpingUp = 8,
		kGoatStateJumpingDown = 9,
		kGoatStateExploding = 10,
		kGoatStateExplodingDown = 11,
		kGoatStateHowl = 12
	};
	
	/// <summary>
	/// Set by the first instance to run Awake; later instances leave it unchanged.
	/// </summary>
	private static GoatController sharedInstance;
	/// <summary>
	/// Clip names in the order the model's Animation component enumerates them; PlayAnimation
	/// indexes into this list with GoatAnimations values.
	/// </summary>
	private List<string> animations;
	
	private GoatState state = GoatState.kGoatStateIdle;
	
	/// <summary>
	/// Half the collider's height, from its bounds extents; IsGrounded uses it plus 0.1 as the ray
	/// length.
	/// </summary>
	private float distToGround;
	
	private float maxLimit = 298.0f;
	
	/// <summary>
	/// Height remembered by IsGoingDown between calls.
	/// </summary>
	private float prevYPos;
	
	/// <summary>
	/// Set in Start; Update clamps x and z into the square from 10 to 493.
	/// </summary>
	private float xUpLimit;
	private float xDownLimit;
	
	private float zDownLimit;
	private float zUpLimit;

	private int totalKillings;
	
	/// <summary>
	/// Number of distinct mission objects hit, capped at the mission count in
	/// IncreaseAchievementCount.
	/// </summary>
	private int achCount;
	
	
	void Awake() {
		if(sharedInstance == null) {
			sharedInstance = this;
		}
	}
	
	/// <summary>
	/// The list must exist before GetAllAnimations fills it, and Howl needs both the filled list
	/// and the Idle state, because its guard returns early in any other state.
	/// </summary>
	void Start () {
		prevYPos = transform.position.y;
		
		animations = new List<string>();
		distToGround = collider.bounds.extents.y;
		
		xUpLimit = 493.0f;
		
		xDownLimit = 10.0f;
		
		zUpLimit = 493.0f;
		zDownLimit = 10.0f;
		
		state = GoatState.kGoatStateIdle;
		
		GetAllAnimations();
		
		Howl();
	}

	/// <summary>
	/// Only two states react to terrain: JumpingDown lands as Idle, and ExplodingDown becomes
	/// Death, then returns to Idle after 2 s through GetBackExplodeNormal.
	/// </summary>
	void OnCollisionEnter(Collision other) {
		// Terrain confirmed
		if(other.gameObject.tag == "TerrainTag") {
			if(this.state == GoatState.kGoatStateJumpingDown) {
				this.state = GoatState.kGoatStateIdle;
			} else if(this.state == GoatState.kGoatStateExplodingDown) {
				this.state = GoatState.kGoatStateDeath;
				
				StartCoroutine(GetBackExplodeNormal(2.0f));
			}
		}
		// Gas Tank Explosion Condition
		else if(other.gameObject.name == "Gas_Tank") {
			// Renaming stops later contacts with the same tank from exploding again; Hit then
			// scores it through its "Gas_Tank2" branch.
			other.gameObject.name = "Gas_Tank2";
			
			// Play explosion sfx
			SoundManager.SharedController().PlayExplosionSound();
			
			// The shared explosion effect is moved onto the goat and switched off then on, so it
			// restarts even if it is still active from an earlier blast.
			GameController.SharedController().explosionEffect.transform.parent = this.transform;
			GameController.SharedController().explosionEffect.transform.position = this.transform.position;
			GameController.SharedController().explosionEffect.SetActive(false);
			GameController.SharedController().explosionEffect.SetActive(true);
			
			StartCoroutine(StartExplosion());
		}
	}
	
	/// <summary>
	/// Waits 1 s after the tank contact, then pushes objects within 20 units of the collider's
	/// center.
	/// </summary>
	IEnumerator StartExplosion() {
		yield return new WaitForSeconds(1.0f);
		
		ExplosionDamage(collider.bounds.center, 20.0f);
	}

	/// <summary>
	/// Sends "AddExplosionForce", with the goat's position as origin, to every overlapped collider
	/// that is not the goat, is not terrain-tagged, and carries ObjectScript or HumanScript.
	/// DontRequireReceiver means a collider with no matching handler raises no error.
	/// </summary>
	void ExplosionDamage(Vector3 center, float radius) {
        Collider[] hitColliders = Physics.OverlapSphere(center, radius);
        int i = 0;
        while (i < hitColliders.Length) {
			
			if(hitColliders[i].gameObject != gameObject && hitColliders[i].tag != "TerrainTag") {
				if(hitColliders[i].gameObject.GetComponent<ObjectScript>() || hitColliders[i].gameObject.GetComponent<HumanScript>()) {
					hitColliders[i].SendMessage("AddExplosionForce", this.transform.position, SendMessageOptions.DontRequireReceiver);
				}
			}
			
            i++;
        }
	}

	/// <summary>
	/// Each axis is clamped on its own: a position of (500, y, 5) becomes (493, y, 10), and y is
	/// never changed.
	/// </summary>
	void Update () {
		if(transform.position.x > xUpLimit) {
			transform.position = new Vector3(xUpLimit, transform.position.y, transform.position.z);
		} else if(transform.position.x < xDownLimit) {
			transform.position = new Vector3(xDownLimit, transform.position.y, transform.position.z);
		}
	
	
		if(transform.position.z > zUpLimit) {
			transform.position = new Vector3(transform.position.x, transform.position.y, zUpLimit);
		} else if(transform.position.z < zDownLimit) {
			transform.position = new Vector3(transform.position.x, transform.position.y, zDownLimit);
		}
	}

    /// <summary>
    /// The first block applies the rule for the current state, and the second then adjusts vertical
    /// motion; the game-over check runs last, so its zero velocity wins. In JumpingUp the upward
    /// push is 500000 × deltaTime; at a 0.02 s step that is 10000 per step, and it lasts until
    /// JumpDown switches state after 0.5 s.
    /// </summary>
    void FixedUpdate() {
		// The whole velocity is replaced, vertical part included. For example, movingVec (90, 5)
		// turns 90° per second and moves 5 units per second along the goat's forward direction.
		if(state == GoatState.kGoatStateWalking || state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateAttack) {
			// Calculate how fast we should be moving
	        Vector3 targetVelocity = transform.TransformDirection(Vector3.forward);
			
			// Rotate around y - axis
			transform.Rotate(0, movingVec.x * Time.deltaTime, 0);

			// Apply a force that attempts to reach our target velocity
			rigidbody.velocity = targetVelocity * movingVec.y;
		} else if(state == GoatState.kGoatStateExploding) {
			// Applied on every step for the 1.5 s before ExplodeDown switches to ExplodingDown.
			rigidbody.AddExplosionForce(2000.0f, transform.position, 10.0f);
		} else if(state == GoatState.kGoatStateJumpingUp) {
			// Also adding some force on the y - axis
			rigidbody.AddForce(Vector3.up * Time.deltaTime * 500000.0f);
		}
		
		// Only JumpingDown passes this test, and it gets a downward push of 50000 × deltaTime per
		// step.
		if(state == GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown) {
			rigidbody.AddForce(Vector3.down * Time.deltaTime * 50000.0f);
		} else {
			// Goat is going down and also passed the ground
			if(!IsGrounded() && transform.position.y > 1.95f && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown) {
				// In any state other than the exploding ones, an airborne goat above y 1.95 has
				// its vertical speed forced to -10, so it drops at a steady rate.
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, -10, rigidbody.velocity.z);
			}
			// Also increase down force if it is exploding
			else if(state == GoatState.kGoatStateExplodingDown) {
				rigidbody.AddForce(Vector3.down * Time.deltaTime * 50000.0f);
			} else if(state == GoatState.kGoatStateAttack) {
				// Reached only when the goat is grounded or at or below 1.95; it cancels the
				// forward velocity set above.
				rigidbody.velocity = Vector3.zero;
			}
		}
		
		if(GameController.SharedController().IsGameOver) {
		  	rigidbody.velocity = Vector3.zero;
		}
   }

    /// <summary>
    /// Returns null until some instance has run Awake.
    /// </summary>
    public static GoatController SharedController() {
        return sharedInstance;
    }

   public GoatState State {
       get { return this.state; }
   }

   public float Speed {
       get { return movingVec.y; }
   }

    /// <summary>
    /// Acts only from Idle: it plays the howl clip and sound, then schedules BecomeIdleAgain after
    /// the clip's length.
    /// </summary>
    private void Howl()
    {
        if (this.state != GoatState.kGoatStateIdle)
        {
            return;
        }
		
		this.state = GoatState.kGoatStateHowl;
		
		float duration = PlayAnimation((int)GoatAnimations.kGoatAnimHowl);
		SoundManager.SharedController().PlayHowlClip();
		
		StartCoroutine(BecomeIdleAgain(duration));
    }

	/// <summary>
	/// BecomeIdle starts this by name, so Run and Walk can cancel it with
	/// StopCoroutine("HowlAgain"); Unity stops only string-started coroutines that way.
	/// </summary>
	private IEnumerator HowlAgain(float delay) {
		yield return new WaitForSeconds(delay);
		Howl();
	}

    /// <summary>
    /// The state check means a Run or Walk that began during the howl is not undone.
    /// </summary>
    private IEnumerator BecomeIdleAgain(float delay) {
        yield return new WaitForSeconds(delay);
        if (this.state == GoatState.kGoatStateHowl) {
            BecomeIdle();
        }
    }

    /// <summary>
    /// The velocity is stored even when the state is not switched, so steering keeps updating while
    /// running, jumping or attacking. The state switches to Running only from Idle, Walking, Howl,
    /// Angry or a turn state; that plays the run clip and move sound and cancels a pending howl.
    /// </summary>
    public void Run(Vector2 moveVelocity) {
		movingVec = moveVelocity;

		if (this.state == GoatState.kGoatStateRunning || this.state == GoatState.kGoatStateJumpingUp  
				|| this.state == GoatState.kGoatStateJumpingDown || this.state == GoatState.kGoatStateDeath || this.state == GoatState.kGoatStateAttack 
				|| this.state == GoatState.kGoatStateExploding || this.state == GoatState.kGoatStateExplodingDown) {

		} else {
			this.state = GoatState.kGoatStateRunning;
			SoundManager.SharedController().PlayGoatMove();
			PlayAnimation((int)GoatAnimations.kGoatAnimRun);
			
			StopCoroutine("HowlAgain");
		}
	}

	/// <summary>
	/// Mirrors Run: the velocity is always stored, and the state switches to Walking only from
	/// Idle, Running, Howl, Angry or a turn state.
	/// </summary>
	public void Walk(Vector2 moveVelocity) {
		movingVec = moveVelocity;

		if(state == GoatState.kGoatStateWalking || state == GoatState.kGoatStateJumpingUp || state == GoatState.kGoatStateJumpingDown || state == GoatState.kGoatStateDeath || state == GoatState.kGoatStateAttack
                || state == GoatState.kGoatStateExploding || state == GoatState.kGoatStateExplodingDown) {

		} else {
			this.state = GoatState.kGoatStateWalking;
			SoundManager.SharedController().PlayGoatMove();
			PlayAnimation((int)GoatAnimations.kGoatAnimWalk);
			
			StopCoroutine("HowlAgain");
		}
	}

	/// <summary>
	/// The early return keeps repeated calls from stacking more HowlAgain coroutines.
	/// </summary>
	public void BecomeIdle() {
		if (state == GoatState.kGoatStateIdle) {
			return;
		}

		state = GoatState.kGoatStateIdle;
		
		SoundManager.SharedController().StopGoatMove();
		
        PlayAnimation((int)GoatAnimations.kGoatAnimIdle);
		
        // Started by name so that Run and Walk can cancel it; Howl still checks for Idle when it
        // fires 15 s later.
        StartCoroutine("HowlAgain", 15.0f);
	}

	/// <summary>
	/// Exploding and ExplodingDown ignore hits completely. Attack and Death still score unless the
	/// game is over, but skip the hit clip. Every other state plays the hit clip and returns to
	/// normal after it ends.
	/// </summary>
	public void Hit(GameObject obj) {
		if(state == GoatState.kGoatStateAttack || state == GoatState.kGoatStateDeath || state == GoatState.kGoatStateExploding || state == GoatState.kGoatStateExplodingDown) {
			if(state == GoatState.kGoatStateExploding || state == GoatState.kGoatStateExplodingDown) {
				return;
			} else if(GameController.SharedController().IsGameOver) {
				return;
			}
		} else {
			float duration = PlayAnimation((int)GoatAnimations.kGoatAnimHit);
			StartCoroutine(GetBackToNormal(duration));
		}
		
		// If no name matches, UpdateScore still runs with 0 and an empty category.
		int hitValue = 0;
		
		string key = obj.name;
		string what = string.Empty;
		
		// Without a Controller these stay -1, so no mission condition below can match.
		int c = -1;
		int m = -1;
		
		if(Controller.SharedController()) {
			c = Controller.SharedController().chapterNumber;
			m = Controller.SharedController().missionNumber;
		}
		
		// The first matching substring wins, and Contains is case-sensitive, so order decides the
		// category. "Streetlight2Heli" is tested before "Streetlight", "TrackLights" before
		// "Lights", "Carrot" before "Car", and "woman" before "man".
		if(key.Contains("Barrel")) {
			hitValue = 1;
			what = "Barrel";
			
			// Only the exact name "Barrel1" gets the red barrel effect and sound; it counts for
			// chapter 2, mission 1.
			if(key.Equals("Barrel1")) {
				if(c == 2 && m == 1) {
					IncreaseAchievementCount(obj);
				}
				
				redBarrelEffect.SetActive(false);
				redBarrelEffect.SetActive(true);
				
				StartCoroutine(HideHitEffect(redBarrelEffect));
				SoundManager.SharedController().PlayRedBarrelSound();
			} else {
				SoundManager.SharedController().PlayImpactSound();
			}
		} else if(key.Contains("Bench")) {
			hitValue = 1;
			what = "Bench";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Pack")) {
			hitValue = 1;
			what = "Pack";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Ladder")) {
			hitValue = 2;
			what = "Ladder";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Lumber")) {
			hitValue = 4;
			what = "Lumber";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Pumpkin")) {
			hitValue = 2;
			what = "Pumpkin";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Watermelon")) {
			hitValue = 2;
			what = "Watermelon";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Well")) {
			hitValue = 5;
			what = "Well";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Rock")) {
			hitValue = 2;
			what = "Rock";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Trough")) {
			hitValue = 4;
			what = "Trough";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Straw")) {
			hitValue = 4;
			what = "Straw";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Pallet")) {
			hitValue = 1;
			what = "Pallet";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Box")) {
			hitValue = 1;
			what = "Box";
			SoundManager.SharedController().PlayImpactSound();
			
			// Box2 counts in chapter 2, mission 2; Box1 counts in mission 5 of chapter 1 or 2.
			// Both restart their own effect and hide it after 2 s.
			if(key.Equals("Box2")) {
				if(c == 2 && m == 2) {
					IncreaseAchievementCount(obj);
				}
				
				
				box2Effect.SetActive(false);
				box2Effect.SetActive(true);
				
				StartCoroutine(HideHitEffect(box2Effect));
				SoundManager.SharedController().PlayBox2Sound();
			} else if(key.Equals("Box1")) {
				
				if(c == 1 && m == 5) {
					IncreaseAchievementCount(obj);
				} else if(c == 2 && m == 5) {
					IncreaseAchievementCount(obj);
				}
				
				box1Effect.SetActive(false);
				box1Effect.SetActive(true);
				
				StartCoroutine(HideHitEffect(box1Effect));
				SoundManager.SharedController().PlayBox1Sound();
			}
		} else if(key.Contains("Pipe")) {
			hitValue = 5;
			what = "Pipe";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Road_Barrier")) {
			hitValue = 5;
			what = "Road Barrier";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Signboard")) {
			hitValue = 3;
			what = "Signboard";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Streetlight2Heli")) {
			hitValue = 3;
			what = "Streetlight";
			
			if(c == 3 && m == 1) {
				IncreaseAchievementCount(obj);
			}
		} else if(key.Contains("Streetlight")) {
			hitValue = 3;
			what = "Streetlight";
			SoundManager.SharedController().PlayImpactSound();
			
			// Stopping the pending HideShock first keeps an earlier timer from hiding this new
			// shock early; starting it by name is what makes that stop work.
			StopCoroutine("HideShock");
			
			shockEffect.SetActive(false);
			shockEffect.SetActive(true);
			
			StartCoroutine("HideShock");
		} else if(key.Contains("TrackLights")) {
			hitValue = 3;
			what = "Track Lights";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Grizzly")) {
			hitValue = 10;
			what = "Bear";
			SoundManager.SharedController().PlayAudienceSound();
			
			AddBlood();
		} else if(key.Contains("Lights") || key.Contains("lights")) {
			hitValue = 2;
			what = "Lights";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Tire")) {
			hitValue = 1;
			what = "Tire";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Train")) {
			// Vehicles carry the largest values: Train gives 40 and AN2 gives 80.
			hitValue = 40;
			what = "Train";
			SoundManager.SharedController().PlayVehicleSound();
		} else if(key.Contains("AN2")) {
			hitValue = 80;
			what = "Plane";
			SoundManager.SharedController().PlayVehicleSound();
		} else if(key.Contains("Cabbage")) {
			hitValue = 1;
			what = "Cabbage";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Cliff")) {
			hitValue = 2;
			what = "Cliff";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Carrot")) {
			hitValue = 1;
			what = "Carrot";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Trash")) {
			hitValue = 1;
			what = "TrashCan";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Tree")) {
			hitValue = 10;
			what = "Tree";
			SoundManager.SharedController().PlayTreeSound();
			
			leavesEffect.SetActive(false);
			leavesEffect.SetActive(true);
			
			StartCoroutine(HideHitEffect(leavesEffect));
		} else if(key.Contains("Umbrella")) {
			hitValue = 3;
			what = "Umbrella";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Powrbox")) {
			hitValue = 2;
			what = "Powerbox";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Gas_Banner")) {
			hitValue = 15;
			what = "Gas Banner";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("TrackEndStopper")) {
			hitValue = 5;
			what = "Track End Stopper";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Grill")) {
			hitValue = 2;
			what = "Grill";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Gas_Tank2")) {
			hitValue = 5;
			what = "Gas Tank";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Gas_bottle")) {
			hitValue = 2;
			what = "Gas Bottle";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Fence") || key.Contains("fence")) {
			hitValue = 2;
			what = "Fence";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Hydrant")) {
			hitValue = 2;
			what = "Hydrant";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Mailbox")) {
			hitValue = 2;
			what = "Mailbox";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Metal_Fance")) {
			hitValue = 5;
			what = "Metal Fence";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Car")) {
			hitValue = 10;
			what = "Car";
			SoundManager.SharedController().PlayVehicleSound();
		} else if(key.Contains("Container")) {
			hitValue = 5;
			what = "Container";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("wall")) {
			hitValue = 2;
			what = "Wall";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Billboard")) {
			hitValue = 5;
			what = "Billboard";
			SoundManager.SharedController().PlayImpactSound();
		} else if(key.Contains("Trap")) {
			hitValue = 5;
			what = "Trap";
			SoundManager.SharedController().PlayImpactSound();
			
			// A trap ends the game through Kill after the score is counted below.
			Kill();
		} else if(key.Contains("Angela") || key.Contains("Jadine")) {
			hitValue = 15;
			what = "Woman";
			SoundManager.SharedController().PlayAudienceSound();
		} else if(key.Contains("hana") || key.Contains("mimi") || key.Contains("nana") || key.Contains("woman")) {
			hitValue = 15;
			what = "Woman";
			SoundManager.SharedController().PlayAudienceSound();
			
			AddBlood();
			
			if(c == 3 && m == 4) {
				IncreaseAchievementCount(obj);
			}
		} else if(key.Contains("Audience") || key.Contains("Man") || key.Contains("man")) {
			hitValue = 15;
			what = "Man";
			SoundManager.SharedController().PlayAudienceSound();
			
			AddBlood();
			
			if(c == 1 && m == 3) {
				IncreaseAchievementCount(obj);
			} else if(c == 2 && m == 3) {
				IncreaseAchievementCount(obj);
			} else if(c == 3 && m == 3) {
				IncreaseAchievementCount(obj);
			}
		} else if(key.Contains("Cow")) {
			hitValue = 5;
			what = "Cow";
			SoundManager.SharedController().PlayAudienceSound();
			
			AddBlood();
		} else if(key.Contains("Bull")) {
			hitValue = 5;
			what = "Bull";
			SoundManager.SharedController().PlayAudienceSound();
			
			AddBlood();
		} else if(key.Contains("Chicken")) {
			hitValue = 2;
			what = "Chicken";
			
			if(c == 1 && m == 4) {
				IncreaseAchievementCount(obj);
			} else if(c == 2 && m == 4) {
				IncreaseAchievementCount(obj);
			} else if(c == 3 && m == 5) {
				IncreaseAchievementCount(obj);
			}
			
			SoundManager.SharedController().PlayChickenSound();
			AddBlood();
		} else if(key.Contains("WOLF")) {
			hitValue = 20;
			what = "Wolf";
			
			if(c == 1 && m == 6) {
				IncreaseAchievementCount(obj);
			} else if(c == 2 && m == 6) {
				IncreaseAchievementCount(obj);
			} else if(c == 3 && m == 6) {
				IncreaseAchievementCount(obj);
			}
			
			SoundManager.SharedController().PlayAudienceSound();
			AddBlood();
		} else if(key.Contains("Horse")) {
			hitValue = 5;
			what = "Horse";
			
			if(c == 1 && m == 2) {
				IncreaseAchievementCount(obj);
			} else if(c == 3 && m == 2) {
				IncreaseAchievementCount(obj);
			}
			
			SoundManager.SharedController().PlayHorseSound();
			AddBlood();
		} else if(key.Contains("Sheep")) {
			hitValue = 5;
			what = "Sheep";
			
			if(c == 1 && m == 1) {
				IncreaseAchievementCount(obj);
			}
			
			SoundManager.SharedController().PlayAudienceSound();
			AddBlood();
		} else if(key.Contains("Corn")) {
			hitValue = 1;
			what = "Corn";
			SoundManager.SharedController().PlayImpactSound();
		}
		
		// Runs for every hit that reached this point, matched or not.
		GameController.SharedController().UpdateScore(hitValue, what);
	}

	/// <summary>
	/// Acts only in missions mode. Layer 12 marks an object as already counted, so each object adds
	/// time and progress once. For example, with a mission count of 5, the fifth distinct object
	/// sets the label to "5/5" and calls EndMissions(false).
	/// </summary>
	private void IncreaseAchievementCount(GameObject obj) {
		
		if(Controller.SharedController() && Controller.SharedController().isMissions == true) {
			if(obj.layer != 12) {
				GameController.SharedController().IncreaseTime();
				
				obj.layer = 12;
				achCount++;
				
				if(achCount > Controller.SharedController().GetMissionCount()) {
					achCount = Controller.SharedController().GetMissionCount();
				}
				
				GameController.SharedController().missionsLabel.text = string.Empty + achCount + "/" + Controller.SharedController().GetMissionCount();
			
				if(achCount == Controller.SharedController().GetMissionCount()) {
					
					GameController.SharedController().EndMissions(false);
				}
			}
		}
	}
	
	/// <summary>
	/// The guards make this run once; setting IsGameOver also makes FixedUpdate zero the velocity
	/// on every later step.
	/// </summary>
	private void Kill() {
		if(!GameController.SharedController().IsGameOver && state != GoatState.kGoatStateDeath) {
			GameController.SharedController().IsGameOver = true;
			state = GoatState.kGoatStateDeath;
			
			PlayAnimation((int)GoatAnimations.kGoatAnimDeath);
			
			FadeOut();
		}
	}
	
	/// <summary>
	/// Asks the GameController's object to fade, then reloads Controller's lastScene after 4 s.
	/// </summary>
	public void FadeOut() {
		GameController.SharedController().gameObject.SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);
		StartCoroutine(ChangeScene());
	}
	
	private IEnumerator ChangeScene() {
		yield return new WaitForSeconds(4);
		
		Resources.UnloadUnusedAssets();
		Application.LoadLevel(Controller.SharedController().lastScene);
	}
	
	/// <summary>
	/// Creates a new blood instance on every call, parented so that it follows the goat; this class
	/// never removes it.
	/// </summary>
	private void AddBlood() {
		GameObject effectObj = Instantiate(bloodEffect, transform.position, Quaternion.Euler(Vector3.zero)) as GameObject;
		effectObj.transform.parent = transform;
	}
	
	IEnumerator HideShock() {
		yield return new WaitForSeconds(1.5f);
		shockEffect.SetActive(false);
	}
	
	/// <summary>
	/// Hides the given effect 2 s after it was restarted.
	/// </summary>
	IEnumerator HideHitEffect(GameObject obj) {
		yield return new WaitForSeconds(2.0f);
		obj.SetActive(false);
	}
	
	IEnumerator HideEffect(float delay, GameObject effect) {
		yield return new WaitForSeconds(delay);
		
		effect.SetActive(false);
	}

	/// <summary>
	/// Starts a jump from any state except JumpingUp, JumpingDown and Death; the upward push lasts
	/// 0.5 s, and terrain contact during JumpingDown returns the goat to Idle.
	/// </summary>
	public void Jump() {
		if(state == GoatState.kGoatStateJumpingUp || 
			state == GoatState.kGoatStateDeath || 
				state == GoatState.kGoatStateJumpingDown) {
			
		} else {
			state = GoatState.kGoatStateJumpingUp;
			
			StartCoroutine(JumpDown());
		}
	}
	
	/// <summary>
	/// Switches only if the state is still JumpingUp, so a change made within the 0.5 s is kept.
	/// </summary>
	private IEnumerator JumpDown() {
		yield return new WaitForSeconds(0.5f);
		if(state == GoatState.kGoatStateJumpingUp) {
			state = GoatState.kGoatStateJumpingDown;
		}
	}
	
	/// <summary>
	/// The sequence is Exploding (1.5 s of explosion force), then ExplodingDown (pushed down), then
	/// terrain contact gives Death, and Idle follows 2 s later. It reuses the death clip.
	/// </summary>
	public void Explode() {
		if(state == GoatState.kGoatStateDeath || 
			state == GoatState.kGoatStateExploding || 
				state == GoatState.kGoatStateExplodingDown) {
			
		} else {
			state = GoatState.kGoatStateExploding;
			
			PlayAnimation((int)GoatAnimations.kGoatAnimDeath);
			
			StartCoroutine(ExplodeDown(1.5f));
		}
	}
	
	private IEnumerator ExplodeDown(float delay) {		
		yield return new WaitForSeconds(delay);
		
		if(state == GoatState.kGoatStateExploding) {
			state = GoatState.kGoatStateExplodingDown;
		}
	}
	
	// This function gets all animation clips in animation component again
	void GetAllAnimations() {
		// Get all animations from animation
		foreach (AnimationState state in model.animation) {
			animations.Add(state.name);
		}
	}
	
	// This function is used to play animations.
	// You should following the reference index rule for animation clips in animation component.
	private float PlayAnimation(int index) {
		// Stop previous animation
		model.animation.Stop();
		
		// Play an animation accoring to Index
		model.animation.Play(animations[index]);
		
		// Return time by animation length
		return model.animation.GetClip(animations[index]).length;
	}
	
	/// <summary>
	/// Runs after the hit clip ends. State is set to Idle first, so BecomeIdle then returns at its
	/// guard without an idle clip or howl timer. With controls enabled, Run(Vector2.zero) instead
	/// enters Running at zero speed and plays the run clip.
	/// </summary>
	private IEnumerator GetBackToNormal(float delay) {
		yield return new WaitForSeconds(delay);
		
		if(state == GoatState.kGoatStateExploding || state == GoatState.kGoatStateExplodingDown || state == GoatState.kGoatStateDeath) {
			// Do nothing
		} else {
			state = GoatState.kGoatStateIdle;
			
			if(GameController.SharedController().isUsingControls) {
				Run(Vector2.zero);
			} else {
				BecomeIdle();
			}
		}
	}
	
	/// <summary>
	/// From Death, BecomeIdle stops the move sound, plays the idle clip and schedules the next
	/// howl.
	/// </summary>
	private IEnumerator GetBackExplodeNormal(float delay) {
		yield return new WaitForSeconds(delay);
		
		BecomeIdle();
	}
	
	// makeAnimationLoopable parameter shows animation wrap mode.
	// If true, go in loop mode, otherwise play once.
	private void MakeAnimationLoopable(bool loopable) {
		if(loopable) {
			model.animation.wrapMode = WrapMode.Loop;
		} else {
			model.animation.wrapMode = WrapMode.Once;
		}
	}
	
	/// <summary>
	/// Casts from the transform position straight down for half the collider height plus 0.1; a hit
	/// on any collider counts.
	/// </summary>
	private bool IsGrounded() {
		return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
	}
	
	/// <summary>
	/// Updates prevYPos on every call, so each call compares against the height at the previous
	/// call.
	/// </summary>
	private bool IsGoingDown() {
		if(transform.position.y < prevYPos) {
			prevYPos = transform.position.y;
			return true;
		}
		
		prevYPos = transform.position.y;
		return false;
	}
}
