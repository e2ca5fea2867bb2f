/*
 * Drives the player's craft. Start turns the main camera's view into static play edges that enemy
 * movement also reads and snaps the craft to its start spot. While entering is set, it drops the
 * craft 2 units and glides it forward with the camera for 3 seconds before the input loop starts.
 * The loop advances with the camera, reads touches or keyboard each frame until game over, and
 * sinks the craft when nothing holds it up. Timed coroutines set the cooldown and animation flags
 * back, so callers of StopAllCoroutines must restore those flags themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SideScrollerController : MonoBehaviour {
	/// <summary>
	/// Cleared when a shot fires and set back by CheckTorpedoFire or CheckSecondaryFire after each
	/// cooldown.
	/// </summary>
	private bool canFireTorpedo = true;
	private bool canFireSecondary = true;
	/// <summary>
	/// Cleared for the length of a water ring, dodge or hit clip; it can also be set through
	/// CanShoot.
	/// </summary>
	private bool canShoot = true;
	/// <summary>
	/// A held left-half touch clears this for the rest of the frame so the craft does not sink; it
	/// is set true again after the touch loop.
	/// </summary>
	private bool shouldMoveDown = true;
	private bool canMoveDown = true;
	private bool controllerEnabled = true;
	
	private SmoothCameraAdvance advance;
	private float interval;
	private float secondaryInterval;
	public float cameraPush;
	public float playerMovementSpeed;
	
	private float distanceFromSubCamera = 0;
	private Vector3 topRightFieldOfPlay;
	private Vector3 bottomLeftFieldOfPlay;
	
	/// <summary>
	/// These statics are written by setBorders; every instance shares them, and the latest call
	/// wins.
	/// </summary>
	public static float bottomEdge;
	public static float topEdge;
	public static float leftEdge;
	public static float rightEdge;
	public static float middle;
	public static float distanceToSpawnEnemies;
	
	private Vector2 pos;
	private Transform myTransform;
	private Animation myAnimation;
	
	private float screenWidth;
	private float screenHeight;
	private bool playingSpecialAnimation;
	private bool entering = true;
	
	/// <summary>
	/// The keyboard path stops sinking this far above bottomEdge, while the touch path stops at
	/// bottomEdge itself.
	/// </summary>
	private float bCushion;
	
	private float lastTapTime;
	/// <summary>
	/// Two taps this close count as a dodge; taps at 10.00 and 10.15 seconds differ by 0.15, which
	/// is within 0.2.
	/// </summary>
	public float shortTapTime = 0.2f;

	public bool CanShoot {
		get {
			return canShoot;
		}
		set {
			canShoot = value;
		}
	}

	public bool CanMoveDown {
		get {
			return canMoveDown;
		}
		set {
			canMoveDown = value;
		}
	}

	public bool ControllerEnabled {
		get {
			return controllerEnabled;
		}
		set {
			controllerEnabled = value;
		}
	}
	
	void Start() {
		bCushion = GameManager.PlayerCharacter.distanceFromBottomCushion;
		advance = Camera.mainCamera.GetComponent<SmoothCameraAdvance>();
		cameraPush = advance.pushAmount;
		// The edges must exist before any movement reads them; this call also snaps the craft to
		// its start spot.
		setBorders();
		
		myTransform = transform;
		myAnimation = animation;
		
		// Adds the spawn speed upgrade to the inspector value once per Start.
		playerMovementSpeed = playerMovementSpeed + PlayerManager.Upgrades.SpeedBuffAtSpawn;
		
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		if (entering == false) {
			StartCoroutine(UpdateController());
		} else {
			GameManager.PlayerCharacter.DisableEntranceLight();
			StartCoroutine(GameEntrance());
			StartCoroutine(MoveStraight());
		}
	}
	
	
	public void ReEnterCave () {
		//	A controller loop still running would run beside the one the entrance starts; what the stopped fire cooldowns and
		//	animations would have set back is set back here
		StopAllCoroutines();
		canFireTorpedo = true;
		canFireSecondary = true;
		playingSpecialAnimation = false;
		// Snaps back to the start spot using the current edges before the entrance drops the craft
		// 2 units.
		CorrectSubPosition();
		entering = true;
		StartCoroutine(GameEntrance());
		StartCoroutine(MoveStraight());
	}
	private IEnumerator GameEntrance() {
		// MoveStraight glides the craft forward during the 3-second wait, and clearing entering
		// afterwards ends that loop.
		transform.position = transform.position + (Vector3.up * -2);
		yield return new WaitForSeconds(3.0f);
		DisplayManager.Instance.HealthDisplayChanged();
		entering = false;
		GameManager.PlayerCharacter.DisableEntranceLight();
		
		// In the tutorial the loop starts but idles until ControllerEnabled is set, and the camera
		// is stopped.
		if(PlayerManager.Settings.playTutorial) {
			ControllerEnabled = false;
			GameManager.StopAdvancingCamera = true;
		}
		
		StartCoroutine(UpdateController());
	}
	private IEnumerator MoveStraight() {
		while(entering == true) {
			// The craft faces -x while it moves along +z at the camera's pushAmount per second.
			myTransform.LookAt(transform.position + Vector3.right * -1);
			myTransform.position += new Vector3(0, 0, advance.pushAmount) * Time.deltaTime;
			AnimateMoveStraight();
			yield return null;
		}
	}
	private IEnumerator UpdateController() {
		// Every branch yields once, so each pass of the loop takes one frame until GameOver is
		// set.
		while(GameManager.PlayerCharacter.GameOver == false) {
			if(controllerEnabled == true && GameManager.GamePaused == false) {
				cameraPush = advance.pushAmount;
				if( 	playingSpecialAnimation == false ) {
					AnimateMoveStraight();	
				} 
				
				// Forward motion and facing apply only while the camera pushes and no tutorial is
				// running.
				if( cameraPush > 0 && PlayerManager.Settings.playTutorial == false) {
					myTransform.LookAt(transform.position + Vector3.right * -1);
					myTransform.position += new Vector3(0, 0, advance.pushAmount) * Time.deltaTime;
				}
				
				///GET INPUT
				if(GameManager.PlayerCharacter.isDead == false) {
					// Left-half touches hold the craft up and double-tap to dodge, and right-half
					// taps shoot; a touch exactly at mid-width does neither.
					if( Input.touchCount > 0 ) {
						for(int i=0; i < Input.touchCount; i++) {
							pos = Input.GetTouch(i).position;
							if(pos.x < screenWidth/2) {
								if(Input.GetTouch(i).phase == TouchPhase.Began) {
									if(Time.time - lastTapTime <= shortTapTime) {
										if( GameManager.PlayerCharacter.CanDodge == true && playingSpecialAnimation == false ) {
											StartCoroutine(PlayDodgeAnimation());
										}
									}
									lastTapTime = Time.time;
									// A touch-down frame only records tap timing; rising starts on
									// the following frames of the hold.
									continue;
								}
								
								MoveUp();
								shouldMoveDown = false;
								
							} else if( pos.x > screenWidth/2 ) {
								if( Input.GetTouch(i).phase == TouchPhase.Began) {
									// Touch y counts from the screen bottom, so the top fifth
									// never shoots; at height 1000 only y < 800 fires.
									if(pos.y < screenHeight - (screenHeight/5)) {
										Shoot();
									}
								}
							} 
						} 
						
						// Touch input sinks the craft unless it is at bottomEdge, a left touch
						// held it up this frame, or sinking is disabled.
						if(transform.position.y <= bottomEdge) {
						
						}  else if(shouldMoveDown == true && canMoveDown == true) {
							myTransform.position += new Vector3(0, -playerMovementSpeed, 0) * Time.deltaTime;
							if( 	playingSpecialAnimation == false ) {
								AnimateMoveDown();
							} 
						}
						shouldMoveDown = true;
						
					}
					else {
						// On the keyboard, releasing Up twice within shortTapTime dodges.
						if( Input.GetKeyUp(KeyCode.UpArrow) == true ) {
							if(Time.time - lastTapTime <= shortTapTime) {
								if( GameManager.PlayerCharacter.CanDodge == true && playingSpecialAnimation == false ) {
									StartCoroutine(PlayDodgeAnimation());
								}
							}
							lastTapTime = Time.time;
						}
						if(Input.GetAxis("Vertical") > 0) {
							MoveUp();
						} 
						else if(transform.position.y <= bottomEdge + bCushion) {
						} 
						else if( canMoveDown == true ) {
								myTransform.position += new Vector3(0, -playerMovementSpeed, 0) * Time.deltaTime;
								if( 	playingSpecialAnimation == false ) {
									AnimateMoveDown();
								} 	
						}
						
						// The Torpedo axis fires with the same top-fifth exclusion, read from the
						// mouse position.
						if( Input.GetAxis("Torpedo") > 0) {		
							if(Input.mousePosition.y < screenHeight - (screenHeight/5)) {
								Shoot();
							}
						}
					}
					
					yield return null;
				} else {
					yield return null;
				}
			} else {
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Unlike ReEnterCave, this leaves the craft in place, skips the entrance and re-allows
	/// sinking.
	/// </summary>
	public void RestartController () {
		StopAllCoroutines();
		//	That also stopped any fire cooldown and dodge, hit or water ring animation before it set its flag back
		canFireTorpedo = true;
		canFireSecondary = true;
		playingSpecialAnimation = false;
		canMoveDown = true;
		StartCoroutine(UpdateController());
	}
	
	private void MoveUp () {
		// There is no clamp, so the craft can end up to one frame's step above topEdge before
		// rising stops.
		if(myTransform.position.y >= topEdge) {
				
		} else {
			myTransform.position += new Vector3(0, playerMovementSpeed, 0) * Time.deltaTime;
			if( 	playingSpecialAnimation == false ) {
				AnimateMoveUp();
			} 
		}
	}
		
	private void Shoot() {
		// Secondary fire happens only together with a primary shot, at Level above 1 and without
		// OverrideSecondary, on its own cooldown.
		if(canFireTorpedo == true && canShoot == true) {
			PlayerManager.Stats.PlayerCanEarnMultiplier = true;
			GameManager.PlayerCharacter.Shoot();
			AnimateShoot();
			canFireTorpedo = false;
			StartCoroutine(CheckTorpedoFire());
			
			if(canFireSecondary == true && GameManager.PlayerCharacter.Level > 1 && PlayerManager.Upgrades.OverrideSecondary == false) {
				GameManager.PlayerCharacter.ShootSecondary();
				canFireSecondary = false;
				StartCoroutine(CheckSecondaryFire());
			}
		}
	}
	
	IEnumerator CheckTorpedoFire () {
		yield return new WaitForSeconds(GameManager.PlayerCharacter.primaryShotInterval);
		canFireTorpedo = true;
	}
	
	IEnumerator CheckSecondaryFire () {
		yield return new WaitForSeconds(GameManager.PlayerCharacter.secondaryShotInterval);
		canFireSecondary = true;
	}
	
	/// <summary>
	/// Each Animate method picks one clip per Level 1 to 3; any other level plays nothing.
	/// </summary>
	public void AnimateMoveUp() {
		switch(GameManager.PlayerCharacter.Level) {
			case 1:
				myAnimation.Blend("move_up");
				break;
			case 2:
				myAnimation.Blend("move_up_harpoon");
				break;
			case 3:
				myAnimation.Blend("move_up_dtorpedo");
				break;
		}
	}
	
	public void AnimateMoveStraight() {
		switch(GameManager.PlayerCharacter.Level) {
			case 1:
				myAnimation.Blend("move_straight");
				break;
			case 2:
				myAnimation.Blend("move_straight_harpoon");
				break;
			case 3:
				myAnimation.Blend("move_straight_dtorpedo");
				break;
		}
	}
	
	public void AnimateMoveDown() {
		switch(GameManager.PlayerCharacter.Level) {
			case 1:
				myAnimation.Blend("move_down");
				break;
			case 2:
				myAnimation.Blend("move_down_harpoon");
				break;
			case 3:
				myAnimation.Blend("move_down_dtorpedo");
				break;
		}
	}
	
	public void AnimateShoot() {
		switch(GameManager.PlayerCharacter.Level) {
			case 1:
				myAnimation.Blend("torpedo");
				break;
			case 2:
				myAnimation.Blend("torpedo_harpoon");
				break;
			case 3:
				myAnimation.Blend("harpoon_dtorpedo");
				break;
		}
	}
	
	public void AnimateWaterRing() {
		StartCoroutine(PlayWaterRingAnimation());	
	}
	private IEnumerator PlayWaterRingAnimation() {
		// Blocks shooting and the move clips for the clip length; at any other Level the flags
		// clear at once.
		playingSpecialAnimation = true;
		canShoot = false;
		switch(GameManager.PlayerCharacter.Level) {
			case 1:
				myAnimation.CrossFade("water_ring");
				yield return new WaitForSeconds(myAnimation["water_ring"].length);
				break;
			case 2:
				myAnimation.CrossFade("water_ring_harpoon");
				yield return new WaitForSeconds(myAnimation["water_ring_harpoon"].length);
				break;
			case 3:
				myAnimation.CrossFade("water_ring_dtorpedo");
				yield return new WaitForSeconds(myAnimation["water_ring_dtorpedo"].length);
				break;
		}
		playingSpecialAnimation = false;
		canShoot = true;
	}
	
	private IEnumerator PlayDodgeAnimation() {
		playingSpecialAnimation = true;
		canShoot = false;
		switch(GameManager.PlayerCharacter.Level) {
			case 1:
				myAnimation.CrossFade("dodge");
				float timeToWait = myAnimation["dodge"].length;
				// Dodge receives the same length that the coroutine then waits.
				GameManager.PlayerCharacter.Dodge(timeToWait);
				yield return new WaitForSeconds(timeToWait);
				break;
			case 2:
				myAnimation.CrossFade("dodge_harpoon");
				float timeToWait2 = myAnimation["dodge_harpoon"].length;
				GameManager.PlayerCharacter.Dodge(timeToWait2);
				yield return new WaitForSeconds(timeToWait2);
				break;
			case 3:
				myAnimation.CrossFade("dodge_dtorpedo");
				float timeToWait3 = myAnimation["dodge_dtorpedo"].length;
				GameManager.PlayerCharacter.Dodge(timeToWait3);
				yield return new WaitForSeconds(timeToWait3);
				break;
		}
		playingSpecialAnimation = false;
		canShoot = true;
	}
	
	public void AnimateHit() {
		StartCoroutine(PlayHitAnimation());	
	}
	private IEnumerator PlayHitAnimation() {
		playingSpecialAnimation = true;
		canShoot = false;
		switch(GameManager.PlayerCharacter.Level) {
			case 1:
				if(GameManager.PlayerCharacter.isDead == false) {
					myAnimation.PlayQueued("hit_pose", QueueMode.PlayNow);
					yield return new WaitForSeconds(myAnimation["hit_pose"].length);
				} else {
					myAnimation.PlayQueued("hit_pose", QueueMode.PlayNow);
					yield return new WaitForSeconds(myAnimation["hit_pose"].length);
				}
				break;
			case 2:
				myAnimation.PlayQueued("hit_pose_harpoon", QueueMode.PlayNow);
				yield return new WaitForSeconds(myAnimation["hit_pose_harpoon"].length);
				break;
			case 3:
				myAnimation.PlayQueued("hit_pose_dtorpedo", QueueMode.PlayNow);
				yield return new WaitForSeconds(myAnimation["hit_pose_dtorpedo"].length);
				break;
		}
		playingSpecialAnimation = false;
		canShoot = true;
	}
	
	public void setBorders () {
		// The x gap between craft and camera is used as viewport depth, so the corners land at the
		// craft's depth when the camera looks along x; y is vertical and z horizontal.
		distanceFromSubCamera = Mathf.Abs(GameManager.PlayerCharacter.transform.position.x - Camera.mainCamera.transform.position.x);
		topRightFieldOfPlay = Camera.mainCamera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, distanceFromSubCamera));
		bottomLeftFieldOfPlay = Camera.mainCamera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, distanceFromSubCamera));
		
		// The edges sit inside the view: viewport y from -5 to 5 gives topEdge 4, bottomEdge -3.5
		// and middle 0.25.
		topEdge = topRightFieldOfPlay.y - 1.0f;
		rightEdge = topRightFieldOfPlay.z;
		bottomEdge = bottomLeftFieldOfPlay.y + 1.5f;
		leftEdge = bottomLeftFieldOfPlay.z;	
		
		middle = (topEdge + bottomEdge)/2;
		
		distanceToSpawnEnemies = rightEdge - transform.position.z;
		
		CorrectSubPosition();
	}
	
	private void CorrectSubPosition () {
		float x = transform.position.x;
		// Keeps x, puts y 1 unit below the middle, and sets z to subDistanceFromEdge past
		// leftEdge. With edges 4 and -3.5, y is -3.5 + 3.75 - 1 = -0.75.
		Vector3 newPos = new Vector3(x, bottomEdge + Mathf.Abs(topEdge - bottomEdge)/2 - 1.0f, leftEdge + GameManager.PlayerCharacter.subDistanceFromEdge);
		transform.position = newPos;
	}
}
