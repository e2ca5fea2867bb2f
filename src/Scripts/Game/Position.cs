/*
 * Moves one enemy each frame while it lives, the player exists, the game is unpaused and the pools
 * are loaded. Update resets enemies that stray past the static play edges of
 * SideScrollerController. Most enemies already behind the player then drift on their last
 * acceleration, and the rest follow the Enemy's movement mode. velocity and acceleration persist
 * between frames and are shared with the steering helpers; ResetPosition zeroes them and restores
 * the start direction and attack flag.
 */
using UnityEngine;

public class Position : MonoBehaviour {

	public Vector3 velocity;
	public float maximumSpeed;
	public float maximumAcceleration;
	public Vector3 acceleration;
	
	private Enemy.MovementBehaviour movement;
	public Enemy character;
	public int screenTopMax;
	public int screenBottomMax; 
	public bool goingUp;
	/// <summary>
	/// Holds the start direction from Awake, so ResetPosition can undo the flips VerticalMovement
	/// makes to goingUp.
	/// </summary>
	private bool goingUpCopy;
	public bool canGoDown; 
	public bool canGoUp;
	
	/// <summary>
	/// Horizontal mode attacks only when the enemy is under 3.6 units from the player along z and
	/// under 1.0 along y; dz 3.0 with dy 1.2 does not attack.
	/// </summary>
	private float distanceThreshold = 3.6f;
	private float distanceAboveThreshold = 1.0f;
	
	public Vector3 pivotPoint;
	public Vector3 pointRelativeToSub;
	
	
	public SmoothCameraAdvance cameraAdvance;
	public float distanceFromPlayer;
	float distanceAbovePlayer; 
	/// <summary>
	/// Limits Horizontal mode to one attack until ResetPosition clears it.
	/// </summary>
	bool attacked;
	public Quaternion originalRotation;
	/// <summary>
	/// Vertical mode turns down above topEdge - 1 but turns up only below bottomEdge - 1; with
	/// topEdge 4 and bottomEdge -3 the turns happen at y &gt; 3 and y &lt; -4.
	/// </summary>
	private float verticalEdgeOffset = -1.0f;
	public bool lookAtPlayer;
	public bool animateDirectionChange;
	
	private bool retrievedCameraComponent;
	private Quaternion qRotation;
	
	/// <summary>
	/// Enemies may drift 2 units past an edge before they are reset; with topEdge 4 the reset
	/// happens above y 6.
	/// </summary>
	private float outOfBoundsCushion = 2.0f;
	
	
	public void Awake () {
		qRotation = Quaternion.Euler(0, -90, 0);
		goingUpCopy = goingUp;
		velocity = Vector3.zero;
		character = gameObject.GetComponent<Enemy>();
		originalRotation = transform.rotation;
	}
	
	void OnEnable () {
		if(retrievedCameraComponent == false) {
			cameraAdvance = Camera.main.GetComponent<SmoothCameraAdvance>();
			if(cameraAdvance != null) {
				retrievedCameraComponent = true;
			}
		}
	}
	
	void Update () {
		if(character.isDead == false && GameManager.PlayerTransform != null && GameManager.GamePaused == false && GameObjectPools.DoneLoading == true) {
			// Both are absolute gaps on one axis, z along the scroll and y vertical; x is ignored.
			distanceFromPlayer = Mathf.Abs(GameManager.PlayerTransform.position.z - character.MyTransform.position.z);
			distanceAbovePlayer = Mathf.Abs(GameManager.PlayerTransform.position.y - character.MyTransform.position.y);
			
			//Check if Enemy is still above bottom edge
			if(character.MyTransform.position.y > SideScrollerController.topEdge + outOfBoundsCushion || 
				character.MyTransform.position.y < SideScrollerController.bottomEdge - outOfBoundsCushion) {
				// Layer 18 objects and bosses are never reset here. No return follows the reset,
				// so movement still runs this frame.
				if(gameObject.layer != 18 && character.characterClass != Enemy.CharacterClass.Boss) {
					character.ResetEnemy();
				}
			}
			
			// Lower z means the enemy has passed the player. Unless exempt, it stops following its
			// mode, keeps adding its last acceleration under the speed cap, and returns before the
			// switch.
			if(character.MyTransform.position.z < GameManager.PlayerTransform.position.z) {
				if(gameObject.layer != 18 && character.characterClass != Enemy.CharacterClass.Boss) {
					if(lookAtPlayer) { transform.rotation = Quaternion.RotateTowards(character.MyTransform.rotation, qRotation, Time.deltaTime);}
					velocity += acceleration;
					// The cap compares squared lengths to skip a square root. With maximumSpeed 4,
					// velocity (0, 3, 4) gives 25 > 16, so it becomes (0, 2.4, 3.2).
					if(velocity.sqrMagnitude > maximumSpeed * maximumSpeed) {
						velocity.Normalize();
						velocity *= maximumSpeed;
					}
					character.MyTransform.position += (velocity * Time.deltaTime);
					return;
				}
			}
		
			switch(character.movement) {
			case Enemy.MovementBehaviour.Seek:
				if(GameManager.PlayerCharacter.isDead == false) {
					// Steering acceleration is added once per frame without Time.deltaTime, so
					// speed builds per frame. With maximumAcceleration 0.5 and maximumSpeed 4, an
					// enemy heading straight reaches full speed in 8 frames.
					if(distanceFromPlayer > 2.5f) {
						acceleration = SteeringSeek(character.MyTransform.position, GameManager.PlayerTransform.position);		
						velocity += acceleration;
						if(velocity.sqrMagnitude > maximumSpeed * maximumSpeed) {
							velocity.Normalize();
							velocity *= maximumSpeed;
						}
					} else {
						// Within 2.5 units the enemy heads along -z at half speed. It is moved
						// here and again below by the same vector, so with maximumSpeed 6 it
						// covers 3 + 3 units per second.
						acceleration = new Vector3(0, 0, -maximumSpeed/2);
						velocity = acceleration;
						character.MyTransform.position += (acceleration * Time.deltaTime);
						
						if(lookAtPlayer) { transform.rotation = Quaternion.RotateTowards(character.MyTransform.rotation, qRotation, Time.deltaTime * 20);}
						
					}
					character.MyTransform.position += (velocity * Time.deltaTime);
					
					// Between 2.5 and 10 units the rotation is left unchanged.
					if(lookAtPlayer && distanceFromPlayer > 10.0f) {
						character.MyTransform.LookAt(GameManager.PlayerTransform.position);
					}
					if(character.animateCharacter && character.isDead == false) {character.MyAnimation.Blend("movement");}
				}
				break;
			case Enemy.MovementBehaviour.Wander:
                // A new wander target is drawn each frame. The 5-degree rotation step is applied
                // per frame, not scaled by time.
                acceleration = SteeringWander();
				velocity += acceleration;
				if(velocity.sqrMagnitude > maximumSpeed * maximumSpeed) {
					velocity.Normalize();
					velocity *= maximumSpeed;
				}
				character.MyTransform.position += (velocity * Time.deltaTime);
				if(character.animateCharacter && character.isDead == false) {character.MyAnimation.Blend("idle");}
				character.MyTransform.rotation = Quaternion.RotateTowards(character.MyTransform.rotation, originalRotation, 5);
				break;
			case Enemy.MovementBehaviour.Vertical:
				character.MyTransform.rotation = Quaternion.RotateTowards(character.MyTransform.rotation, originalRotation, 5);
				VerticalMovement();
				break;
			case Enemy.MovementBehaviour.Horizontal:
				
				character.MyTransform.rotation = Quaternion.RotateTowards(character.MyTransform.rotation, originalRotation, 5);
				
				// Velocity is overwritten each frame with a constant -z move, discarding any
				// earlier steering.
				acceleration = new Vector3(0f, 0f, -maximumSpeed);
				velocity = acceleration;
				character.MyTransform.position += (acceleration * Time.deltaTime);
				if(character.state != Character.CharacterState.Attacking && character.animateCharacter
					&& character.isDead == false) {
					character.MyAnimation.Blend("swimstraight");
				}
				
            	// Attacks at most once per reset, and only while the enemy is still ahead of the
            	// player in z.
            	if(attacked == false && distanceFromPlayer < distanceThreshold
            		&& distanceAbovePlayer < distanceAboveThreshold) {
            		if(character.MyTransform.position.z > GameManager.PlayerTransform.position.z) {
            			character.state = Character.CharacterState.Attacking;
            			if(character.animateCharacter && character.isDead == false) { 
            				character.MyAnimation.Blend("attack");
            				if(character.attackSoundEffect != null) {
								character.MyAudio.PlayOneShot(character.attackSoundEffect);
							}
            			}
            			attacked = true;
            		}
            	}
				break;
			case Enemy.MovementBehaviour.Stable:
				if(character.animateCharacter && character.isDead == false) {
					character.MyTransform.rotation = Quaternion.RotateTowards(character.MyTransform.rotation, originalRotation, 5);	
					character.MyAnimation.Blend("idle");
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns a vector of length velocity pointing from fleeTarget toward currentPosition, or zero
	/// when the two coincide, so no zero vector is normalized. For example, (0,0,0) fleeing (0,0,3)
	/// at velocity 2 gives (0,0,-2).
	/// </summary>
	public static Vector3 FleeFromPosition(Vector3 currentPosition, Vector3 fleeTarget, float velocity) {
		
		Vector3 distance = currentPosition - fleeTarget;
		float distanceSquared = distance.sqrMagnitude;
		if(distanceSquared > 0)	{
			distance.Normalize();
			distance *= velocity;
			if(distance.sqrMagnitude > velocity * velocity) {
				distance.Normalize();
				distance *= velocity;
			}
			return distance;
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Returns maximumAcceleration toward target, or zero when already on it; Seek and Wander add
	/// the result to velocity.
	/// </summary>
	private Vector3 SteeringSeek(Vector3 currentPosition, Vector3 target) {
		
		Vector3 distance = target - currentPosition;
		float distanceSquared = distance.sqrMagnitude;
		if(distanceSquared > 0) {
			distance.Normalize();
			distance *= maximumAcceleration;
			//If the distance is greater than max acceleration, make the vector points in the direction of the target with the magnitude of max vector.  
			if(distance.sqrMagnitude > maximumAcceleration * maximumAcceleration) {
				distance.Normalize();
				distance *= maximumAcceleration;
			}
			return distance;
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Works like SeekToPosition with the player's current position as the target.
	/// </summary>
	public static Vector3 ShellSeek(Vector3 shellPosition, float velocity) {
		Vector3 distance = GameManager.PlayerTransform.position - shellPosition;
		float distanceSquared = distance.sqrMagnitude;
		if(distanceSquared > 0) {
			distance.Normalize();
			distance *= velocity;
			if(distance.sqrMagnitude > velocity * velocity) {
				distance.Normalize();
				distance *= velocity;
			}
			return distance;
		}
		return Vector3.zero;
	}
	
	public static Vector3 SeekToPosition(Vector3 myPosition, Vector3 positionToSeek, float velocity) {
		Vector3 distance = positionToSeek - myPosition;
		float distanceSquared = distance.sqrMagnitude;
		if(distanceSquared > 0) {
			distance.Normalize();
			distance *= velocity;
			if(distance.sqrMagnitude > velocity * velocity) {
				distance.Normalize();
				distance *= velocity;
			}
			return distance;
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// y and z are normalized to unit length before x is replaced by a draw in [0, maxX]. For
	/// example, y 0.3 and z 0.4 become (0, 0.6, 0.8), and x 0.5 then gives (0.5, 0.6, 0.8), so the
	/// length exceeds 1 whenever x is not 0.
	/// </summary>
	public static Vector3 GetRandomDirection(float maxX, float minYandZ, float maxYandZ) {
		Vector3 randomVector = new Vector3(0, Random.Range(minYandZ, maxYandZ), Random.Range(minYandZ, maxYandZ));
		randomVector.Normalize();
		randomVector = new Vector3(Random.Range(0.0f, maxX), randomVector.y, randomVector.z);
		return randomVector;
	}
	
	/// <summary>
	/// Seeks a point 20 units ahead along velocity, plus a 5-unit offset at ±0.85 radians picked by
	/// a coin flip. The offset is about (0, ±3.76, 3.30) and always has +z. With zero velocity the
	/// circle's centre is the enemy itself.
	/// </summary>
	private Vector3 SteeringWander() {
	    float radOfCircle = 5.0f; //The Radius of the wander circle 
	    float distToCircle = 20.0f; // the distance to the center of the wander
	    float wanderAngle = 0.85f; //Amount in a random direction
	    
	    double rand = Random.value; //Get rand double between 0.0 and 1.0
	    float randAngle; //Random direction the wander is 
	    
	    if(rand < 0.5) {
		    randAngle = -wanderAngle;
		} else {
		    randAngle = wanderAngle;
		}
		
		Vector3 circleLocation = velocity; //Set var to the direction the character is facing
		circleLocation.Normalize();//Circle location is the distance and direction to the wander circle
		circleLocation *= distToCircle;//Now it is how far away the center of wander is 
		circleLocation += gameObject.transform.position;//Now it is wanderCenter's location
		
		Vector3 circleOffset = new Vector3(0, radOfCircle * Mathf.Sin(randAngle), radOfCircle * Mathf.Cos(randAngle));
		
		Vector3 wanderVector = (circleLocation + circleOffset); 
		return SteeringSeek(gameObject.transform.position, wanderVector);
		
	}
	
	/// <summary>
	/// Works like SteeringSeek reversed, pointing away from target.
	/// </summary>
	private Vector3 SteeringFlee(Vector3 currentPosition, Vector3 target) {
		Vector3 distance = currentPosition - target;
		float distanceSquared = distance.sqrMagnitude;
		if(distanceSquared > 0) {
			distance.Normalize();
			distance *= maximumAcceleration;
			//If the distance is greater than max acceleration, make the vector points in the direction of the target with the magnitude of max vector.  
			if(distance.sqrMagnitude > maximumAcceleration * maximumAcceleration) {
				distance.Normalize();
				distance *= maximumAcceleration;
			}
			return distance;
		}
		return Vector3.zero;
	}
	
	private void VerticalMovement() {
		
		
		// With canGoDown clear, a rising enemy never turns and keeps climbing until Update's
		// out-of-bounds reset, unless it is exempt there. Sinking is gated by canGoUp the same
		// way.
		if(goingUp) {
			if(character.AnimationLock == false) {character.MyAnimation.Blend("swimup");}
			
			if(character.MyTransform.position.y > SideScrollerController.topEdge + verticalEdgeOffset && canGoDown) {
			goingUp = !goingUp;
			// A turn clip plays even under AnimationLock; the plain swim clip plays only when the
			// enemy is unlocked.
			if(animateDirectionChange && character.isDead == false) {
				character.MyAnimation.CrossFade("going_down");
			} else if(character.AnimationLock == false && character.isDead == false) {character.MyAnimation.CrossFade("swimdown");}
			character.MyTransform.position += (new Vector3(0, -maximumSpeed, 0) * Time.deltaTime);
			acceleration = new Vector3(0f, -maximumSpeed, 0f);
			velocity = acceleration;
			} else {
			character.MyTransform.position += (new Vector3(0, maximumSpeed, 0) * Time.deltaTime);
			}
			
			acceleration = new Vector3(0f, maximumSpeed, 0f);
			velocity = acceleration;
		} else {
			if(character.AnimationLock == false && character.isDead == false) {character.MyAnimation.Blend("swimdown");}
			
			if( 	character.MyTransform.position.y < SideScrollerController.bottomEdge + verticalEdgeOffset && canGoUp) {
			goingUp = !goingUp;
			if(animateDirectionChange && character.isDead == false) {
				character.MyAnimation.CrossFade("going_up");
			} else if(character.AnimationLock == false && character.isDead == false) {character.MyAnimation.CrossFade("swimup");}
			character.MyTransform.position += (new Vector3(0, maximumSpeed, 0) * Time.deltaTime);
			acceleration = new Vector3(0f, maximumSpeed, 0f);
			velocity = acceleration;
			
			} else {
			character.MyTransform.position += (new Vector3(0, -maximumSpeed, 0) * Time.deltaTime);
			}
			
			acceleration = new Vector3(0.0f, -maximumSpeed, 0f);
			velocity = acceleration;
		}
	}
	
	private void LookAtPlayer() {
		character.MyTransform.LookAt(GameManager.PlayerTransform.position);
	}
	
	/// <summary>
	/// Re-arms the attack and restores the start direction. Only a non-kinematic Rigidbody has its
	/// physics velocities cleared.
	/// </summary>
	public void ResetPosition() {
		velocity = Vector3.zero;
		acceleration = Vector3.zero;
		pivotPoint = Vector3.zero;
		pointRelativeToSub = Vector3.zero;
		attacked = false;
		goingUp = goingUpCopy;
		if(rigidbody.isKinematic == false) {
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
	}
}
