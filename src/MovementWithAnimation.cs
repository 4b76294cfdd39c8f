/*
 * Moves a CharacterController character along a fixed-depth 2D plane and picks its animations,
 * sounds and particles each frame. Update runs in a set order: it detects ground and slopes with
 * raycasts, builds the move vector from input and jump state, moves the controller, chooses
 * animation and audio, applies gravity for the next frame, and then handles boulder pushing. The
 * move vector and the grounded, onSlope, slopeJump and Pushing flags carry state between these
 * steps and across frames. Respawn freezes control. Respawned then starts a 1.25 second recovery
 * fall, and normal play resumes after it.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class MovementWithAnimation : Base {
	
	public float		moveSpeed = 4.0f;
	public float		gravity = 9.81f;
	public float		acceleration = 0.5f;
	public float		jumpSpeedMax = 3.75f;
	public float		jumpAccelerationTime = 0.35f;
	private bool		facingRight = true;
	public bool			applyGravity = true;
	/// <summary>
	/// Upward amount added to move.y each frame while spaceDown is latched. A jump sets it to 0.79
	/// and each frame takes 0.1 off while it is positive, so the additions run 0.79, 0.69, … 0.09,
	/// a total of about 3.52.
	/// </summary>
	private float		addThis = 1.25f;
	/// <summary>
	/// Velocity in input units that persists between frames. It is multiplied by moveSpeed and
	/// Time.deltaTime when passed to ctrl.Move.
	/// </summary>
	private Vector3		move = Vector3.zero;
	private CharacterController ctrl;
	public GameObject	pickUp;
	public bool			grounded;
	public GameObject	footStepParticle;
	/// <summary>
	/// Countdown between running footstep particles. When it runs out it restarts at 0.15 seconds.
	/// </summary>
	private float		stepTime = 0.5f;
	/// <summary>
	/// Counts frames with horizontal input so that lastMoveX is sampled on every fifth one.
	/// </summary>
	private int			frameCount;
	private bool spaceDown;
	private bool		jumpPlayed;
	/// <summary>
	/// Last sampled axis value. After input stops it eases move.x back to zero.
	/// </summary>
	private float		lastMoveX;
	public float		slideSpeedMax;
	private bool		jumpButtonPressed;
	/// <summary>
	/// Depth captured in Start. Every frame the position's z is forced back to it.
	/// </summary>
	private float		moveZ;
	private bool		isPaused;
	public bool 		respawn;
	private bool 		Pushing;
	private Vector3		rayDir;
	private GameObject[] pickups;
	private Vector3		groundNormal;
	private Vector3		hitPoint1;
	private bool 		onSlope;
	private Vector3 	slideDir;
	private Ray			slopeRay;
	private Ray			slopeRay1;
	private Ray			slopeRay2;
	private Vector3		slopePoint1;
	private Vector3		slopePoint2;
	/// <summary>
	/// While positive, the slope raycast is skipped and this counts down by elapsed time.
	/// </summary>
	private float		countToCheck;
	/// <summary>
	/// Set on steep ground. While it stays set off the slope, horizontal movement is forced toward
	/// slideDir.
	/// </summary>
	private bool		slopeJump;
	private float		slideSpeed;
	/// <summary>
	/// Each time it is let go, its transform parent is cleared and the field is set to null.
	/// </summary>
	private GameObject	boulder;
	/// <summary>
	/// Seconds spent idle. Past 5 the idle2 animation plays, and past 7.075 the count restarts.
	/// </summary>
	private float		idleTime;
	private	Game_Controller controller;
	private	PickupHandler	pickupHandler;

	/// <summary>
	/// Length of the recovery fall after Respawned. It is reset to 1.25 when the fall ends.
	/// </summary>
	private float		recoveryTime = 1.25f;
	private Vector3		recoveryMove = Vector3.zero;

	private bool		againstRock;

	/// <summary>
	/// audioSource1 plays footstep, land, jump and respawn clips, audioSource2 plays push and pull
	/// clips, and audioSource3 plays the slide clip, which fades out when sliding stops.
	/// </summary>
	public AudioSource	audioSource1, audioSource2, audioSource3;
	public AudioClip[]	walkSounds;
	public AudioClip[]	runSounds;
	public AudioClip[]	jumpSounds;
	public AudioClip[]	landSounds;
	public AudioClip[]	slideSounds;
	public AudioClip[]	pushOrPullSounds;
	public AudioClip[]	idleSounds;
	public AudioClip[]	respawnSounds;

	private bool		playingRespawnSound;

	private AudioClip	nextClip;
	private AudioClip	slideClip;
	private bool		isPlayingSlideSound;

	private bool		inAir;

	private GameObject 	landParticle;

	private GameObject 	instantiatedFootStepParticle;

	private GameObject 	instantiatedSlideParticle;

	private bool		onPlatform;
	private float		moveY1, moveY2;

	private bool		recovering;

	public 	bool		Jumping;
	/// <summary>
	/// Seconds since leaving the ground. Falls of at least 0.5 seconds spawn a land particle.
	/// </summary>
	private float		airTime;

	/// <summary>
	/// If the controller is missing, the component is disabled so later frames skip Update. It also
	/// sets the run clip to 1.75x speed and records the depth to lock to.
	/// </summary>
	void Start () {
		ctrl = GetComponent<CharacterController>();
		if (!ctrl) {
			Debug.LogError("MovementWithAnimation.Start() " + name + " has no CharacterController");
			enabled = false;
		}

		animation["run"].speed = 1.75f;

		moveZ = transform.position.z;

		// Finds the scene controller by tag. Respawn calls its Reset.
		controller = GameObject.FindWithTag("GameController").GetComponent<Game_Controller>();
		pickupHandler = GetComponent<PickupHandler>();
	}

	/// <summary>
	/// Only gates ApplyGravity during normal play. The recovery fall applies its own gravity
	/// regardless of this flag.
	/// </summary>
	public void SetGravity(bool isOn) {
		if (isOn) {
			applyGravity = true;
		}
		else {
			applyGravity = false;
		}
	}

	/// <summary>
	/// Setting respawn makes Update skip the grounding, input and movement block until Respawned
	/// clears it. The pickups array is refreshed on every non-recovering frame, so it holds the
	/// tagged pickups from the last such frame. Each one that still exists is told it was not
	/// collected, and then the controller and the PickupHandler reset.
	/// </summary>
	public void Respawn() {
		respawn = true;
		Pushing = false;
		if (pickups.Length > 0) {
			foreach (GameObject pickup in pickups) {
				if (pickup != null)
					pickup.GetComponent<Pickup>().NotCollected();
			}
		}
		controller.Reset();
		pickupHandler.Respawn();
	}

	/// <summary>
	/// Starts the recovery phase. Clearing lastMoveX stops any leftover eased drift once control
	/// returns.
	/// </summary>
	public void Respawned() {
		recovering = true;
		lastMoveX = 0.0f;
		respawn = false;
		playingRespawnSound = false;
	}

	public void Paused(bool paused) {
		isPaused = paused;
	}

	/// <summary>
	/// Nothing below runs while paused. While recovering, only the scripted fall runs.
	/// </summary>
	public void Update () {
		if (!isPaused) {

			// Reflects move.y as left by the previous frame.
			if (move.y > 0) {
				Jumping = true;
			}
			else if (move.y <= 0) {
				Jumping = false;
			}

			if (!recovering) {

				// Refreshed every frame so Respawn sees the current set.
				pickups = GameObject.FindGameObjectsWithTag("Pickup");

				//Checking if player is in air, how long, and whether or not to play a land particle
				if (!grounded) {
					inAir = true;
					airTime += Time.deltaTime;
				}
				else if (grounded && !respawn) {
					// A landing only counts when the SpawnLightball component is not teleporting.
					if (inAir && !GetComponent<SpawnLightball>().isteleporting) {
						inAir = false;
						// The ray starts 1 unit above the feet and reaches 1.25, which is 0.25
						// below them. A trigger hit suppresses the particle, but a miss still
						// spawns it.
						if (airTime >= 0.5f) {

							//Check if there's something down to land on first
							Ray landRay = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), -Vector3.up);
							RaycastHit landHit;
							if (Physics.Raycast(landRay, out landHit, 1.25f)) {
								if (!landHit.collider.isTrigger) //Make sure what player's about to land on isn't a trigger
									landParticle = (GameObject)Instantiate(Resources.Load("Land Particle"), _transform.position, _transform.rotation);
							}
							else {
								landParticle = (GameObject)Instantiate(Resources.Load("Land Particle"), _transform.position, _transform.rotation);
							}
						}

						//Playing land audio clip
						if (!inAir && grounded) {
							// Stops the component's default audio source, then plays a random land
							// clip on audioSource1.
							audio.Stop();
							nextClip = landSounds[UnityEngine.Random.Range(0, landSounds.Length)];
							audioSource1.clip = nextClip;
							audioSource1.Play();
						}
					}

					// airTime only resets once a non-trigger collider lies within 0.25 below the
					// feet. Until then it keeps growing.
					if (airTime > 0.0f) {
						Ray checkColliderRay = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), -Vector3.up);
						RaycastHit hit;
						if (Physics.Raycast(checkColliderRay, out hit, 1.25f)) {
							if (!hit.collider.isTrigger) { //This takes the guessing game out of when to wait to break platforms
								airTime = 0.0f;
							}
						}
					}
				}

				//To prevent teleporting from causing sliding or running animations
				if (GetComponent<SpawnLightball>().isteleporting) {
					move.x = 0.0f;
					slideDir.x = 0.0f;
				}

				// Overwrites moveSpeed every frame: 5.25 on the ground, 7 in the air.
				if (grounded) {
					moveSpeed = 5.25f;
				}
				else if (!grounded) {
					moveSpeed = 7.0f;
				}
	
				// Pins the character to the depth recorded in Start.
				move.z = 0;
				if (transform.position.z != moveZ)
					_transform.position = new Vector3(_transform.position.x, _transform.position.y, moveZ);
	
				if (facingRight) {
					rayDir = Vector3.right;
				}
				if (!facingRight) {
					rayDir = -Vector3.right;
				}

				if (!respawn) {
					//CHECKING IF GROUNDED
					if (ctrl.isGrounded)
						grounded = true;
					else 
						grounded = false;

					//For checking projectile. Can't add rigidbody to add colliders because that would ruin physics on the platforms, so it checks ground tag.
					//Think of it like a second check to ctrl.isGrounded to make sure you can't jump on projectiles.
					Ray rayCastDown = new Ray(transform.position, -Vector3.up);
					RaycastHit hitDown;
					if (Physics.Raycast(rayCastDown, out hitDown, 0.25f)) {
						if (hitDown.collider.gameObject.tag != "Enemy" && hitDown.collider.gameObject.tag != "Pickup") {
							grounded = true;
						}
						else {
							grounded = false;
						}
					}
					else {
						grounded = false;
					}
	
					//To give some leeway when checking ground direction to slide correct direction. (faster && does a more accurate check)
					if (countToCheck <= 0.0f) {
						//When not on top of the slope, does this
						Ray rayForSlopeNormal = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), -Vector3.up);
						RaycastHit hitForSlopeNormal;
						// Starts 1 unit above the feet and reaches 0.75 below them. Trigger hits
						// leave the previous groundNormal in place.
						if (Physics.Raycast(rayForSlopeNormal, out hitForSlopeNormal, 1.75f)) { //Checking for slope normal
							if (!hitForSlopeNormal.collider.isTrigger) {
								groundNormal = hitForSlopeNormal.normal;
								slopePoint1 = hitForSlopeNormal.point;
								grounded = true;
							}
						}
					
						Ray rayUp = new Ray(_transform.position, groundNormal);

						if (Debug.isDebugBuild) {
							Debug.DrawRay(rayUp.origin, rayUp.direction, Color.blue);
						}

						// Mirrors the normal's y to get a direction down the slope. For example, a
						// normal of (0.5, 0.866, 0) gives (0.5, -0.866, 0), which heads down
						// toward +x.
						Ray slideRay = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), new Vector3(groundNormal.x, -groundNormal.y, groundNormal.z));

						if (Debug.isDebugBuild) {
							Debug.DrawRay(slideRay.origin, slideRay.direction, Color.red);
						}

						// For a unit normal this dot product is the cosine of the tilt. A 30
						// degree slope with normal (0.5, 0.866, 0) gives 0.866, which is below the
						// threshold, so it counts as a slope; flat ground gives 1.
						float slopeAngle = Vector3.Dot(groundNormal, Vector3.up);
						if (slopeAngle < 0.9876884f) { //~9 degree slope
							// Entering a slope also needs the controller's own grounded flag.
							// Otherwise onSlope keeps its previous value.
							if (ctrl.isGrounded) {
								slideDir = new Vector3(groundNormal.x, -groundNormal.y, groundNormal.z);
								onSlope = true;
								slopeJump = true;
							}
						}
						else if (slopeAngle >= 0.9876884f) {
							onSlope = false;
							slopeJump = false;
						}
					}
					else if (countToCheck > 0.0f) {
						countToCheck -= Time.deltaTime;
					}

					//Freezing boulder while player is not on the ground
					if (!grounded && boulder != null) {
						boulder.transform.parent = null;
						boulder = null;
					}

					// Airborne clears onSlope. Staying on a slope forces grounded true.
					if (!grounded)
						onSlope = false;
					if (onSlope) {
						grounded = true;
					}
	
					//Change direction depending on movement
					if (!onSlope) {
						if (move.x < 0 && !Pushing) { //Face left
							ChangeDir("left");
						}
						else if (move.x > 0 && !Pushing) { //Face right
							ChangeDir("right");
						}
					}
					else if (onSlope) {
						if (slideDir.x > 0) {
							ChangeDir("right");
						}
						else if (slideDir.x < 0) {
							ChangeDir("left");
						}
					}
	
					//MOVEMENT CONTROLS
							//Phases movement so it is more natural.
					if (Input.GetAxis("Horizontal") != 0.0f) {
						// Steps move.x by 0.15 per frame toward the axis value. It also probes 0.5
						// units ahead at chest height, where any collider sets againstRock.
						if (move.x != Input.GetAxis("Horizontal")) {
							if (move.x < Input.GetAxis("Horizontal")) {
								Ray rayUp = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), Vector3.right);

								if (Debug.isDebugBuild) {
									Debug.DrawRay(rayUp.origin, rayUp.direction*0.5f, Color.green);
								}

								RaycastHit hitUp;
								if (Physics.Raycast(rayUp, out hitUp, 0.5f)) {
									againstRock = true;
								}
								else {
									againstRock = false;
								}

								move.x += 0.15f;
							}
							else if (move.x > Input.GetAxis("Horizontal")) {
								Ray rayUp = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), -Vector3.right);

								if (Debug.isDebugBuild) {
									Debug.DrawRay(rayUp.origin, rayUp.direction*0.5f, Color.green);
								}

								RaycastHit hitUp;
								if (Physics.Raycast(rayUp, out hitUp, 0.5f)) {
									againstRock = true;
								}
								else {
									againstRock = false;
								}
								move.x -= 0.15f;
							}
						}

						// Samples the axis into lastMoveX every fifth frame of input.
						frameCount++;
						if (frameCount == 5) {
							lastMoveX = Input.GetAxis("Horizontal");
							frameCount = 0;
						}
					}
					else {
						// With no input, lastMoveX moves 0.1 per frame toward zero and snaps to
						// zero inside ±0.1. For example, 0.35 goes to 0.25, then 0.15, then 0.05,
						// which snaps to 0.
						if (lastMoveX > 0.0f)
							lastMoveX -= 0.1f;
						else if (lastMoveX < 0.0f)
							lastMoveX += 0.1f;

						if (lastMoveX > -0.1f && lastMoveX < 0.1f)
							lastMoveX = 0.0f;
						move.x = lastMoveX;
					}
		
					// The a and d keys override easing with full speed. They probe 1.5 units
					// ahead, and only an object named Boulder sets againstRock.
					if (Input.GetKey("a")) {
						Ray rayUp = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), -Vector3.right);

						if (Debug.isDebugBuild) {
							Debug.DrawRay(rayUp.origin, rayUp.direction*1.5f, Color.green);
						}

						RaycastHit hitUp;
						if (Physics.Raycast(rayUp, out hitUp, 1.5f) ) {
							Debug.Log(hitUp.collider.gameObject.name);
							if (hitUp.collider.gameObject.name == "Boulder") {
								againstRock = true;
							}
							else {
								againstRock = false;
							}
						}
						else {
							againstRock = false;
						}

						if (move.x != -1.0f)
							move.x = -1.0f;
					}
					else if (Input.GetKey("d")) {
						Ray rayUp = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), Vector3.right);

						if (Debug.isDebugBuild) {
							Debug.DrawRay(rayUp.origin, rayUp.direction*1.5f, Color.green);
						}

						RaycastHit hitUp;
						if (Physics.Raycast(rayUp, out hitUp, 1.5f)) {
							Debug.Log(hitUp.collider.gameObject.name);
							if (hitUp.collider.gameObject.name == "Boulder") {
								againstRock = true;
							}
							else {
								againstRock = false;
							}
						}
						else {
							againstRock = false;
						}

						if (move.x != 1.0f)
							move.x = 1.0f;
					}
		
					//JUMP CONTROLS
					if (!onSlope) {
						if (Input.GetKey(KeyCode.Space) && ctrl.isGrounded || Input.GetButton("Jump") && ctrl.isGrounded) {
							if (!spaceDown) {
								Pushing = false;
								if (boulder != null) {
									boulder.transform.parent = null;
									boulder = null;
								}
								spaceDown = true;
								addThis = 0.79f;
							}
						}
					}
					else if (onSlope) {
						if (Input.GetKey(KeyCode.Space) && grounded || Input.GetButton("Jump") && grounded) {
							onSlope = false;
							if (!spaceDown) {
								if (boulder != null) {
									boulder.transform.parent = null;
									boulder = null;
								}
								spaceDown = true;
								addThis = 0.79f;
							}
							slopeJump = true;
						}
					}
					// While latched, the decaying impulse is added each frame. The latch clears
					// once both jump inputs are released.
					if (spaceDown) {
						if (boulder != null) {
							boulder.transform.parent = null;
							boulder = null;
						}
						if (!Input.GetKey(KeyCode.Space) && !Input.GetButton("Jump")) {
							spaceDown = false;
						}
						move.y += addThis;
						if (addThis > 0.0f) {
							addThis -= 0.1f;
						}
					}
					// Releasing jump while rising takes 0.2 per frame off move.y, so holding the
					// input gives a higher jump.
					if (move.y > 0 && !Input.GetKey(KeyCode.Space) && !Input.GetButton("Jump")) { //To give players(us) control when they jump
						move.y -= 0.2f;
					}
	
					//Applying move
					move.z = 0;
					// Sliding ignores move. It moves along the normalized slideDir at slideSpeed,
					// which rises by 0.3 per frame up to slideSpeedMax.
					if (onSlope) {
						if (ctrl.enabled) {
							if (slideSpeed < slideSpeedMax) {
								slideSpeed += 0.3f;
							}
							else if (slideSpeed >= slideSpeedMax) {
								slideSpeed = slideSpeedMax;
							}

							Vector3 slideDirCopy =slideDir.normalized; //Normalizing momentarily
					 		CollisionFlags colFlag = ctrl.Move(slideDirCopy * slideSpeed * Time.deltaTime);

							// Cancels rising when the move reports exactly a ceiling hit, or
							// exactly a side hit while going up.
							if (colFlag == CollisionFlags.Above) {
								move.y = 0.0f;
							}
							if (colFlag == CollisionFlags.Sides && move.y > 0) {
								move.y = 0.0f;
							}
						}
					}
					else if (!onSlope) {
						// Normal movement, at half speed while pushing. slideSpeed resets here, so
						// every slide ramps up from zero.
						if (!slopeJump) {
							slideSpeed = 0.0f;
							if (!Pushing) {
								if (ctrl.enabled) {
									CollisionFlags colFlag = ctrl.Move(move * moveSpeed * Time.deltaTime);

									if (colFlag == CollisionFlags.Above) {
										move.y = 0.0f;
									}
									if (colFlag == CollisionFlags.Sides && move.y > 0) {
										move.y = 0.0f;
									}
								}
							}
							else if (Pushing) {
								if (ctrl.enabled) {
									CollisionFlags colFlag = ctrl.Move(move * (moveSpeed / 2.0f) * Time.deltaTime);

									if (colFlag == CollisionFlags.Above) {
										move.y = 0.0f;
									}
									if (colFlag == CollisionFlags.Sides && move.y > 0) {
										move.y = 0.0f;
									}
								}
							}
						}
						else if (ctrl.enabled) {
							if (slideDir.x > 0) {
								move.x = 1.0f;
							}
							else if (slideDir.x < 0) {
								move.x = -1.0f;
							}
							CollisionFlags colFlag = ctrl.Move(move * moveSpeed * Time.deltaTime);

							if (colFlag == CollisionFlags.Above) {
								move.y = 0.0f;
							}
							if (colFlag == CollisionFlags.Sides && move.y > 0) {
								move.y = 0.0f;
							}
						}
					}
	
					//Checking for animation
					if (!onSlope) {
						// Still for 5 seconds switches to idle2. Moving during the idle2 window
						// sets idleTime back to 4, so the next idle reaches idle2 after 1 second.
						if (move.x == 0f && move.y == 0f) {
							if (idleTime < 5f) {
								animation.CrossFade ("idle");
								idleTime += Time.deltaTime;
							}
							else if (idleTime >= 5f) {
								animation.Play ("idle2");
								idleTime += Time.deltaTime;
								if (idleTime > 7.075f) {
									idleTime = 0f;
								}
							}
						}
						else if (move.x != 0f && ctrl.isGrounded) {
							// A horizontal speed below 0.5 in either direction walks, anything
							// else runs. Against a rock, pushFrame is shown instead.
							if (move.x < 0.5 && move.x > -0.5) {
								//Walk
								if (!onSlope) {
									if (!againstRock) {
										animation.CrossFade ("walk");

										if (!Pushing && !audioSource1.isPlaying) {	//Walk sounds
											nextClip = walkSounds[UnityEngine.Random.Range(0, walkSounds.Length)];
											audioSource1.volume = 0.25f;
											audioSource1.clip = nextClip;
											audioSource1.Play();
										}
									}
									else  {
										animation.CrossFade ("pushFrame");
									}
								}

								if (idleTime >= 5f && idleTime < 7.075f) {
									idleTime = 4f;
								}
							}
							else if (move.x >= 0.5 || move.x <= -0.5) {
								//Run
								if (!onSlope) {
									if (!againstRock) {
										animation.CrossFade ("run");

										// A footstep particle spawns every 0.15 seconds of
										// running. A run clip is only tried on those same frames.
										if (stepTime > 0f) {	//Run particles
											stepTime -= Time.deltaTime;
										}
										else if (stepTime <= 0f) {
											stepTime = 0.15f;
											instantiatedFootStepParticle = (GameObject)Instantiate(footStepParticle, new Vector3(_transform.position.x, _transform.position.y + 0.05f, _transform.position.z), new Quaternion (0f, 0f, 0f, 0f));

											if (!audioSource1.isPlaying) {
												nextClip = runSounds[UnityEngine.Random.Range(0, runSounds.Length)];
												audioSource1.clip = nextClip;
												audioSource1.Play();
											}
										}
									}
									else  {
										animation.CrossFade ("pushFrame");
									}
								}

								if (idleTime >= 5f && idleTime < 7.075f) {
									idleTime = 4f;
								}
							}
						}
						else if (move.y > 0) {
							if (!grounded) {
								animation.CrossFade("airUp");
								if (idleTime >= 5f && idleTime < 7.075f) {
									idleTime = 4f;
								}

								if (!audioSource1.isPlaying) {
									nextClip = jumpSounds[UnityEngine.Random.Range(0, jumpSounds.Length)];
									audioSource1.clip = nextClip;
									audioSource1.Play();
								}
							}
						}
						else if (move.y < 0 && !grounded) {
							animation.CrossFade("airDown");
							if (idleTime >= 5f && idleTime < 7.075f) {
								idleTime = 4f;
							}
						}

						// Off the slope, the slide particle is removed and the slide clip fades by
						// 1 volume per second. Volume is restored to 1 after it stops.
						if (instantiatedSlideParticle != null) { //Destroys the slide particle if there is one
							Destroy(instantiatedSlideParticle);
						}

						if (audioSource3.isPlaying) {
							audioSource3.volume -= Time.deltaTime;
							if (audioSource3.volume <= 0) {
								audioSource3.Stop();
								audioSource3.volume = 1.0f;
							}
						}

						
					}
					else if (onSlope) {
						//Slide Particle
						if (instantiatedSlideParticle == null) {
							// Only one slide particle exists at a time, and it is moved to follow
							// the character each frame.
							instantiatedSlideParticle = (GameObject)Instantiate(Resources.Load("SlideParticle"), _transform.position, new Quaternion (0f, 0f, 0f, 0f));
						}

						if (instantiatedSlideParticle != null) {
							instantiatedSlideParticle.transform.position = _transform.position;
						}

						animation.CrossFade("sliding");

						if (!audioSource3.isPlaying && !inAir) {
							nextClip = slideSounds[UnityEngine.Random.Range(0, slideSounds.Length)];
							audioSource3.clip = nextClip;
							audioSource3.Play();
						}
					}

					if (inAir) {
						audioSource3.Stop();
					}

					//GRAVITY (applying move)
					if (applyGravity) {
						// Runs after the move, so this frame's gravity shapes the next frame's
						// motion.
						ApplyGravity();
					}
	
					//BOULDERS AND PUSHING

					if (Input.GetButton("Push")) {
						Ray rayUp = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), rayDir);

						if (Debug.isDebugBuild) {
							Debug.DrawRay(rayUp.origin, rayUp.direction*0.5f, Color.blue);
						}

						RaycastHit hitUp;

						Ray rayDown = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), -Vector3.up);

						if (Debug.isDebugBuild) {
							Debug.DrawRay(rayDown.origin, rayDown.direction*1.25f, Color.red);
						}

						RaycastHit hitDownPush;

						// Pushing needs ground below, found either by a 1.25 ray from chest height
						// or by the controller flag, plus a Boulder within 0.65 ahead in the
						// facing direction. The boulder is sent the direction of move.x. The
						// animation is pushing when that direction matches the facing and pulling
						// otherwise.
						if (Physics.Raycast(rayDown, out hitDownPush, 1.25f) || ctrl.isGrounded) {
							if (Physics.Raycast(rayUp, out hitUp, 0.65f)) { 
								if (hitUp.collider.gameObject.name == "Boulder") {
									Pushing = true;
									if (!audioSource2.isPlaying) {
										nextClip = pushOrPullSounds[UnityEngine.Random.Range(0, pushOrPullSounds.Length)];
										audioSource2.clip = nextClip;
										audioSource2.Play();
									}
									if (facingRight) {
										if (move.x > 0) {
											Boulder getBoulderScript = hitUp.collider.gameObject.GetComponent<Boulder>();
											getBoulderScript.SetDir(Vector3.right);
											animation.CrossFade("pushing");
										}
										else if (move.x < 0) {
											Boulder getBoulderScript = hitUp.collider.gameObject.GetComponent<Boulder>();
											getBoulderScript.SetDir(-Vector3.right);
											animation.CrossFade("pulling");
										}
									}
									else if (!facingRight) {
										if (move.x > 0) {
											Boulder getBoulderScript = hitUp.collider.gameObject.GetComponent<Boulder>();
											getBoulderScript.SetDir(Vector3.right);
											animation.CrossFade("pulling");
										}
										else if (move.x < 0) {
											Boulder getBoulderScript = hitUp.collider.gameObject.GetComponent<Boulder>();
											getBoulderScript.SetDir(-Vector3.right);
											animation.CrossFade("pushing");
										}
									}
								}
							}
							else {
								if (boulder != null) {
									boulder.transform.parent = null;
									boulder = null;
								}
								Pushing = false;
							}
						}
					}
					else if (!Input.GetButton("Push") || !ctrl.isGrounded) {
						if (boulder != null) {
							boulder.transform.parent = null;
							boulder = null;
						}
						Pushing = false;
					}
				}
			}
			else if (recovering) {
				// Recovery fall: no horizontal motion and the controller is re-enabled. Gravity is
				// applied without ApplyGravity until move.y drops below -9. After 1.25 seconds
				// move is zeroed and control returns.
				move.x = 0.0f;
				//Respawn falling animation only
				if (!ctrl.enabled)
					ctrl.enabled = true;
				
				if (!ctrl.isGrounded) {
					if (move.y > -9.0f)
						move.y -= gravity * Time.deltaTime;
				}
				else if (ctrl.isGrounded) {
					move.y = 0.0f;
				}
				
				ctrl.Move(move * moveSpeed * Time.deltaTime);
				animation.CrossFade("respawnFall");

				recoveryTime -= Time.deltaTime;
				if (recoveryTime <= 0.0f) {
					recoveryTime = 1.25f;
					recovering = false;
					move = Vector3.zero;
				}

				// playingRespawnSound limits this to one respawn clip per recovery. Respawned
				// clears it.
				if (!audioSource1.isPlaying && !playingRespawnSound) {
					nextClip = respawnSounds[UnityEngine.Random.Range(0, respawnSounds.Length)];
					audioSource1.clip = nextClip;
					audioSource1.Play();
					playingRespawnSound = true;
				}
				
			}
		}
		else if (isPaused) {
			// Pausing halts every animation and skips all movement.
			animation.Stop ();
		}
	}

	public bool checkDir() {
		return facingRight;
	}

	/// <summary>
	/// Rotates 180 degrees around y only when the facing changes, so the model and facingRight stay
	/// in agreement.
	/// </summary>
	public void setDir(bool dir) {
		if (facingRight != dir) {
			_transform.Rotate (0, 180, 0);
			facingRight = dir;
		}
	}

	/// <summary>
	/// Same rule as setDir, keyed by "right" or "left". Any other string does nothing.
	/// </summary>
	void ChangeDir(string direction) {
		if (direction == "right" && !facingRight) {
			_transform.Rotate (0, 180, 0);
			facingRight = true;
		}
		if (direction == "left" && facingRight) {
			_transform.Rotate (0, 180, 0);
			facingRight = false;
		}
	}
	
	/// <summary>
	/// Speeds up the fall by gravity times deltaTime until move.y drops below -9. With 9.81 at 60
	/// frames per second that is about -0.16 per frame. move.y is zeroed while grounded or on a
	/// slope.
	/// </summary>
	void ApplyGravity(){
		if(applyGravity){ 
			if (!ctrl.isGrounded && !onSlope && move.y > -9.0f){
				move.y -= gravity * Time.deltaTime;
			}
			if (ctrl.isGrounded || onSlope) {
				move.y = 0.0f;
			}
		}
	}

	void OnControllerColliderHit(ControllerColliderHit hit) {
		// Only breaks Breakable objects whose origin is below the character's, that is, ones it
		// lands on.
		if (hit.gameObject.transform.position.y < _transform.position.y && hit.gameObject.tag == "Breakable") {
			hit.gameObject.GetComponent<BreakablePlatform>().Break();
		}
	}
}
