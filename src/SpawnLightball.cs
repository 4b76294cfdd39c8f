/*
 * Runs the player's lightball teleport each frame. In the normal mode, holding the gamepad trigger
 * or pressing E spawns a lightball and a shadow object that mirrors the player through the ball;
 * releasing the trigger or pressing E again charges for 0.15 s and then flies a teleport ball from
 * the player to the shadow. Each unpaused Update first raycasts around the shadow to set blocked,
 * which stops a teleport from starting and is copied to the shadow's Shadow component.
 * SetFromScripted and the public scriptedLightball flag switch Update into a geyser, minecart or
 * bucket variant, which spawns the ball at the target on the Push button and hands it to that
 * target. DestroyThese tears down the spawned objects on expiry, arrival and cancellation, and
 * Paused freezes all of it.
 */
using UnityEngine;

/// <summary>
/// Lives on the player object. Character and Scarf must each carry a SkinnedMeshRenderer, and the
/// character's renderer needs at least two materials, because Update reads and writes both colours.
/// </summary>
public class SpawnLightball : Base {
	
	public GameObject Light;
	public GameObject Double;
	public GameObject SpotLight;
	public GameObject TeleportBall;
	public GameObject Character;
	public GameObject Scarf;
	
	/// <summary>
	/// Seconds a spawned lightball lives. lifeLeft is refilled to this every frame no ball exists,
	/// and counts down while one does.
	/// </summary>
	public float lifeTime;
	public int MaxForce;
	public int AddedForce;
	public float moveSpeed = 2f;
	public int delayTime = 15;
	/// <summary>
	/// Cooldown in seconds, started after each finished teleport. While it runs, no new ball can be
	/// spawned in the normal mode and the SpotLight is switched off.
	/// </summary>
	public float respawnDelay = 60f;
	public float fadeTime = 1.5f;
	
	public bool respawning; //if the lightball is respawning, flicker, can't teleport, etc
	public bool scriptedLightball; //is this a scripted lightball? (means it is used for a scripted event)
	public bool endScriptedOnThis; //should the scripted event that is/will occur end after this lightball?
	/// <summary>
	/// Public copy of teleportingNow, refreshed at the top of each unpaused Update.
	/// </summary>
	public bool isteleporting;
	
	/// <summary>
	/// Counts down from respawnDelay, or from 1.5 after a ball expires; it is only decremented in
	/// the normal mode.
	/// </summary>
	float respawnDelayLeft;
	/// <summary>
	/// The live lightball, its mirrored shadow and the flying teleport ball. Each is null when
	/// absent, and most branches test them for null to decide the current phase.
	/// </summary>
	GameObject instantiatedLight;
	GameObject instantiatedDouble;
	GameObject instantiatedTeleport;
	float lifeLeft;
	/// <summary>
	/// Set when the Push button spawns a scripted ball, so that an E press is ignored until E
	/// (geyser) or Push (minecart, bucket) is no longer held.
	/// </summary>
	bool keyDownE;
	bool keyDownF;
	/// <summary>
	/// True from the end of the charge, or from a scripted fire, until arrival or cancellation. It
	/// hides the character meshes and freezes the shadow in place.
	/// </summary>
	bool teleportingNow;
	
	int delayLeft;
	/// <summary>
	/// Landing spot: the shadow's position one unit lower, matching the one-unit offset above the
	/// player's pivot at which the ball and the effects are spawned.
	/// </summary>
	Vector3 teleportPosition;
	Vector3 mousePoint;
	Vector3 travelDirection;
	/// <summary>
	/// Vector from the player to the shadow, refreshed while a ball exists; its length scales the
	/// flight speed.
	/// </summary>
	Vector3 distanceToShadow;
	Vector3 ballVelocity;
	
	/// <summary>
	/// Gamepad trigger state. TriggerPulled is set while Fire1 reads exactly -1, and
	/// TriggerReleased once it reads above -1 after a pull. Teleporting, used in the scripted
	/// branches, keeps a held trigger from re-arming until it has been let go.
	/// </summary>
	bool TriggerPulled;
	bool TriggerReleased;
	bool BumperPressed;
	bool Teleporting;
	
	Vector3 gamepadTravelDir;
	
	/// <summary>
	/// Object the scripted ball is tied to; its distance from the player decides when scripted mode
	/// ends.
	/// </summary>
	GameObject scriptedTarget;
	string scriptedType;//if its for the minecart, bucket, geyser, etc
	
	/// <summary>
	/// Chosen at spawn from which side of the target the player stands on: true when the player's x
	/// is below the target's. It is flipped after each scripted arrival.
	/// </summary>
	bool onRight; //for the minecart
	
	bool isPaused;
	
	/// <summary>
	/// Two teleport-ball effects spawned when a ball expires, one at the shadow and one at the
	/// ball. Update first draws the shadow one into the ball one, then into the player.
	/// </summary>
	GameObject resetTeleport;
	GameObject resetTeleport2;
	
	/// <summary>
	/// blocked is true when any of the four hit flags is set. Each flag is set by a wall-like hit
	/// and cleared only when its ray hits nothing at all.
	/// </summary>
	bool blocked;
	bool upHit, rightHit, downHit, leftHit;
	
	
	//test stuff
	float elapsed;
	/// <summary>
	/// Ball height (player position plus one up), captured when a charge starts. The player is
	/// pinned one unit below it while charging, and the converging effects home onto it.
	/// </summary>
	Vector3 startPos;
	/// <summary>
	/// True from the start of a charge until the teleport ball spawns. It pauses the lifetime
	/// countdown and keeps gravity off.
	/// </summary>
	bool charging;
	/// <summary>
	/// Four effect balls, spawned at random inside a 4-unit cube centred on startPos, that converge
	/// on it during the charge.
	/// </summary>
	GameObject instantiatedTeleport2;
	GameObject instantiatedTeleport3;
	GameObject instantiatedTeleport4;
	GameObject instantiatedTeleport5;
	/// <summary>
	/// Per-frame spin of the ball in degrees per axis, each drawn in -1..1 when the ball spawns.
	/// </summary>
	float rotateX;
	float rotateY;
	float rotateZ;
	public GameObject exploding;
	public GameObject compressing;
	
	/// <summary>
	/// While instantiatedCompress exists, the 0.15 s charge is under way. instantiatedExplode is
	/// spawned on arrival in the normal mode.
	/// </summary>
	GameObject instantiatedExplode;
	GameObject instantiatedCompress;
	
	/// <summary>
	/// These renderers are hidden during flight. The character's two material colours are ramped up
	/// to 10 while charging and fade back down to 1 afterwards.
	/// </summary>
	SkinnedMeshRenderer smr;
	SkinnedMeshRenderer scarfSMR;
	
	LineRenderer line;
	Color color;
	Color color2;
	
	
	float holdtime;
	
	
	/// <summary>
	/// Latest wall-contact particle per side; a new one is spawned each frame its ray hits a wall.
	/// </summary>
	GameObject instantiatedUpParticle;
	GameObject instantiatedDownParticle;
	GameObject instantiatedRightParticle;
	GameObject instantiatedLeftParticle;
	
	bool triggeredScripted;//to make sure its not pulling the trigger when it shouldn't
	
	/// <summary>
	/// One of teleportSounds is picked at random per teleport with Random.Range(0, Length), so the
	/// array needs at least one clip.
	/// </summary>
	public AudioSource audioSource;
	public AudioClip[] teleportSounds;
	AudioClip nextClip;
	 
	/// <summary>
	/// Caches the renderers that Update toggles and recolours every frame.
	/// </summary>
	void Start(){
		smr = Character.GetComponent<SkinnedMeshRenderer>();
		scarfSMR = Scarf.GetComponent<SkinnedMeshRenderer>();
		line = GetComponent<LineRenderer>();
	}
	
	/// <summary>
	/// Update skips its whole body while this is true, so countdowns, flights and input all stop
	/// and resume where they left off.
	/// </summary>
	public void Paused(bool paused){
		isPaused = paused;
	}
	
	public void DestroyThese(string Type){//destroys the lightball and shadow when contacting an enemy
		// Both trigger flags are cleared for every Type, even an unrecognised one, so the next
		// trigger pull starts fresh.
		TriggerReleased = false;
		TriggerPulled = false;
		
		if (Type == "Teleported"){ //destroy the lightball and shadow, and teleport effect
			if (instantiatedLight != null){
				Destroy (instantiatedLight);
			}
			if (instantiatedDouble != null){
				Destroy (instantiatedDouble);
			}
			if (instantiatedTeleport != null){
				Destroy(instantiatedTeleport);
			}
		}
		else if (Type == "Enemy"){ //destroy the lightball and shadow
			if (instantiatedLight != null){
				Destroy (instantiatedLight);
			}
			if (instantiatedDouble != null){
				Destroy (instantiatedDouble);
			}
		}
		else if (Type == "Expired"){
			if (instantiatedLight != null){
				Destroy (instantiatedLight);
			}
			if (instantiatedDouble != null){
				Destroy (instantiatedDouble);
			}
		}
		else if (Type == "All"){
			if (instantiatedLight != null){
				Destroy (instantiatedLight);
			}
			if (instantiatedDouble != null){
				Destroy (instantiatedDouble);
			}
			if (instantiatedTeleport != null){
				Destroy(instantiatedTeleport);
			}
			triggeredScripted = false;
		}
	}
	
	/// <summary>
	/// Update acts only on "geyser", "minecart" and "bucket", and only while scriptedLightball is
	/// also set. The target is released again once the player moves far enough away with no ball
	/// out.
	/// </summary>
	public void SetFromScripted(GameObject target, string typeOfScripted){
		scriptedTarget = target;
		scriptedType = typeOfScripted;
	}
	
	void Update () {
		if (!isPaused){
			// Copies last frame's blocked value to the shadow before this frame's raycasts
			// recompute it, so the Shadow component is one frame behind.
			if (instantiatedDouble != null){
				if (blocked){
					instantiatedDouble.GetComponent<Shadow>().blocked = true;
				}
				else if (!blocked){
					instantiatedDouble.GetComponent<Shadow>().blocked = false;
				}
			}
			// Published before any branch below changes teleportingNow, so it shows the state at
			// the start of the frame.
			isteleporting = teleportingNow;
			if (instantiatedDouble != null){
				// Four probes around the shadow. Up starts 1 unit below it and reaches 0.7 above.
				// Down starts 1 above and reaches 0.9 below. Right and left start 0.5 to the
				// opposite side and reach 0.2 past its centre.
				Ray upRay = new Ray(new Vector3(instantiatedDouble.transform.position.x, instantiatedDouble.transform.position.y - 1.00f, instantiatedDouble.transform.position.z), Vector3.up);
				Ray rightRay = new Ray(new Vector3(instantiatedDouble.transform.position.x - 0.5f, instantiatedDouble.transform.position.y, instantiatedDouble.transform.position.z), Vector3.right);
				
				Ray downRay = new Ray(new Vector3(instantiatedDouble.transform.position.x, instantiatedDouble.transform.position.y + 1.00f, instantiatedDouble.transform.position.z), -Vector3.up);
				Ray leftRay = new Ray(new Vector3(instantiatedDouble.transform.position.x + 0.5f, instantiatedDouble.transform.position.y, instantiatedDouble.transform.position.z), -Vector3.right);
				RaycastHit upRayHit, rightRayHit, downRayHit, leftRayHit;
				if (Physics.Raycast(upRay,out upRayHit,1.7f)){
					// Only solid scenery counts: the player, lightballs, pickups, enemies,
					// anything named Minecart, and trigger colliders are ignored. Raycast reports
					// just the nearest hit, so an ignored collider in front leaves the flag at its
					// previous value.
					if (upRayHit.collider.gameObject.tag != "Player" && upRayHit.collider.gameObject.tag != "Lightball" && upRayHit.collider.gameObject.tag != "Pickup" && upRayHit.collider.gameObject.tag != "Enemy"
					   && upRayHit.collider.gameObject.name != "Minecart" && !upRayHit.collider.isTrigger){
						if (Debug.isDebugBuild){
							Debug.DrawRay(downRay.origin, downRay.direction, Color.red);
						}
						// No wall particles are spawned in the minecart mode.
						if (scriptedType != "minecart"){
							instantiatedUpParticle = Instantiate (Resources.Load("WallUpParticle"), upRayHit.point, new Quaternion(0, 0, 0, 0)) as GameObject;
						}
						upHit = true;
					}
				}
				else if (!Physics.Raycast(upRay,out upRayHit,1.7f)){
					if (Debug.isDebugBuild){
						Debug.DrawRay(downRay.origin, downRay.direction, Color.yellow);
					}
					upHit = false;
				}
				if (Physics.Raycast(rightRay,out rightRayHit,0.7f)){
					if (rightRayHit.collider.gameObject.tag != "Player" && rightRayHit.collider.gameObject.tag != "Lightball" && rightRayHit.collider.gameObject.tag != "Pickup" && rightRayHit.collider.gameObject.tag != "Enemy"
					    && rightRayHit.collider.gameObject.name != "Minecart" && !rightRayHit.collider.isTrigger){
						if (Debug.isDebugBuild){
							Debug.DrawRay(leftRay.origin, leftRay.direction/2, Color.red);
						}
						if (scriptedType != "minecart"){
							instantiatedRightParticle = Instantiate (Resources.Load("WallRightParticle"), rightRayHit.point, new Quaternion(0, 0, 0, 0)) as GameObject;
						}
						rightHit = true;
					}
				}
				else if (!Physics.Raycast(rightRay,out rightRayHit,0.7f)){
					if (Debug.isDebugBuild){
						Debug.DrawRay(leftRay.origin, leftRay.direction/2, Color.yellow);
					}
					rightHit = false;
				}
				if (Physics.Raycast(downRay,out downRayHit,1.9f)){
					if (downRayHit.collider.gameObject.tag != "Player" && downRayHit.collider.gameObject.tag != "Lightball" && downRayHit.collider.gameObject.tag != "Pickup" && downRayHit.collider.gameObject.tag != "Enemy"
					    && downRayHit.collider.gameObject.name != "Minecart" && !downRayHit.collider.isTrigger){
						if (Debug.isDebugBuild){
							Debug.DrawRay(upRay.origin, upRay.direction, Color.red);
						}
						if (scriptedType != "minecart"){
							instantiatedDownParticle = Instantiate (Resources.Load("WallDownParticle"), downRayHit.point, new Quaternion(0, 0, 0, 0)) as GameObject;
						}
						downHit = true;
					}
				}
				else if (!Physics.Raycast(downRay,out downRayHit,1.9f)){
					if (Debug.isDebugBuild){
						Debug.DrawRay(upRay.origin, upRay.direction, Color.yellow);
					}
					downHit = false;
				}
				if (Physics.Raycast(leftRay,out leftRayHit,0.7f)){
					if (leftRayHit.collider.gameObject.tag != "Player" && leftRayHit.collider.gameObject.tag != "Lightball" && leftRayHit.collider.gameObject.tag != "Pickup" && leftRayHit.collider.gameObject.tag != "Enemy"
					    && leftRayHit.collider.gameObject.name != "Minecart" && !leftRayHit.collider.isTrigger){
						if (Debug.isDebugBuild){
							Debug.DrawRay(rightRay.origin, rightRay.direction/2, Color.red);
						}
						if (scriptedType != "minecart"){
							instantiatedLeftParticle = Instantiate (Resources.Load("WallLeftParticle"), leftRayHit.point, new Quaternion(0, 0, 0, 0)) as GameObject;
						}
						leftHit = true;
					}
				}
				else if (!Physics.Raycast(leftRay,out leftRayHit,0.7f)){
					if (Debug.isDebugBuild){
						Debug.DrawRay(rightRay.origin, rightRay.direction/2, Color.yellow);
					}
					leftHit = false;
				}
				// One side touching a wall is enough to block teleporting. With no shadow, the
				// flags and blocked keep their last values.
				if (upHit || downHit || rightHit || leftHit){
					blocked = true;
				}
				else if (!upHit && !downHit && !rightHit && !leftHit){
					blocked = false;
				}
			}
			
			
			
			
			// Expiry effect. While resetTeleport2 exists, resetTeleport eases toward it at 12 x
			// deltaTime per frame and removes it once within 1 unit; it then eases toward the
			// player's ball height at 8 x and destroys itself within 1 unit. At 60 fps, t = 12/60
			// = 0.2, so each frame closes a fifth of the gap.
			if (resetTeleport != null){
				if (resetTeleport2 != null){
					resetTeleport.transform.position = Vector3.Lerp(resetTeleport.transform.position, resetTeleport2.transform.position, Time.deltaTime*12);
					Vector3 shadowDif = resetTeleport.transform.position - resetTeleport2.transform.position;
					if (shadowDif.magnitude < 1f){
						Destroy (resetTeleport2);
					}
				}
				else if (resetTeleport2 == null){
					resetTeleport.transform.position = Vector3.Lerp(resetTeleport.transform.position, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), Time.deltaTime*8);
					Vector3 shadowDif = resetTeleport.transform.position - new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
					if (shadowDif.magnitude < 1f){
						Destroy (resetTeleport);
					}
				}
			}
			// Scripted mode ends once the player is farther from the target than its type's radius
			// (geyser 1.25, minecart 3.6, bucket 2) and no ball is out. Only the minecart case
			// also clears scriptedType.
			if (scriptedTarget != null){
				Vector3 dif = transform.position - scriptedTarget.transform.position;
				if (scriptedType == "geyser"){
					if (dif.magnitude > 1.25f && instantiatedLight == null){
						scriptedLightball = false;
						scriptedTarget = null;
					}
				}
				else if (scriptedType == "minecart"){
					if (dif.magnitude > 3.6f && instantiatedLight == null){
						scriptedLightball = false;
						scriptedTarget = null;
						scriptedType = null;
					}
				}
				else if (scriptedType == "bucket"){
					if (dif.magnitude > 2f && instantiatedLight == null){
						scriptedLightball = false;
						scriptedTarget = null;
					}
				}
				
			}
			if (!scriptedLightball){
				if (instantiatedLight != null){
					instantiatedLight.transform.Rotate(rotateX, rotateY, rotateZ);
				}
				
				// The countdown below can overshoot past zero by one frame's deltaTime; this clamp
				// brings it back to 0 on the next frame.
				if (respawnDelayLeft < 0){
					respawnDelayLeft = 0;
				}
				if (instantiatedDouble != null){
					teleportPosition = new Vector3(instantiatedDouble.transform.position.x, instantiatedDouble.transform.position.y - 1, instantiatedDouble.transform.position.z);
				}
				
				// The SpotLight stays off during the cooldown. It is switched back on below only
				// once the cooldown is over, no ball exists and respawning is false.
				if (respawnDelayLeft > 0){
					respawnDelayLeft -= Time.deltaTime;
					if (SpotLight != null){
						SpotLight.light.enabled = false;
					}
				}
				if (respawnDelayLeft <= 0){
					// Trigger let go after a pull: starts the charge unless a teleport ball
					// already exists. While blocked, TriggerPulled stays set, so the charge starts
					// on the first unblocked frame with the trigger still up.
					if (Input.GetAxis("Fire1") > -1 && TriggerPulled && !blocked){
						TriggerReleased = true;
						TriggerPulled = false;
						if (instantiatedTeleport == null){
							charging = true;
							startPos = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
							if (instantiatedCompress == null){ //test
								instantiatedCompress = Instantiate(compressing, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
							}
							
							
							if (instantiatedTeleport2 == null){
								// Each effect ball lands at player position plus (-2..2, -1..3,
								// -2..2), which is a 4-unit cube around startPos.
								instantiatedTeleport2 = Instantiate(TeleportBall, new Vector3(transform.position.x - 2 + (Random.value * 4), transform.position.y + 1 - 2 + (Random.value * 4), transform.position.z - 2 + (Random.value * 4)), transform.rotation) as GameObject;
							}
							if (instantiatedTeleport3 == null){
								instantiatedTeleport3 = Instantiate(TeleportBall, new Vector3(transform.position.x - 2 + (Random.value*4f), transform.position.y + 1 - 2 + (Random.value * 4), transform.position.z - 2 + (Random.value * 4)), transform.rotation) as GameObject;
							}
							if (instantiatedTeleport4 == null){
								instantiatedTeleport4 = Instantiate(TeleportBall, new Vector3(transform.position.x - 2 + (Random.value*4f), transform.position.y + 1 - 2 + (Random.value * 4), transform.position.z - 2 + (Random.value * 4)), transform.rotation) as GameObject;
							}
							if (instantiatedTeleport5 == null){
								instantiatedTeleport5 = Instantiate(TeleportBall, new Vector3(transform.position.x - 2 + (Random.value*4f), transform.position.y + 1 - 2 + (Random.value * 4), transform.position.z - 2 + (Random.value * 4)), transform.rotation) as GameObject;
							}
						}
						
						
					}
					// A fully pulled trigger (Fire1 exactly -1) spawns the ball at ball height and
					// the shadow at the player's feet, each only if absent, and arms
					// TriggerPulled. The mirror step below moves the shadow into place in this
					// same frame.
					if (Input.GetAxis("Fire1") == -1){
						if (instantiatedLight == null){
							instantiatedLight = Instantiate(Light, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
							rotateX = -1 + (Random.value*2);
							rotateY = -1 + (Random.value*2);
							rotateZ = -1 + (Random.value*2);
						}
						if (instantiatedDouble == null){
							instantiatedDouble = Instantiate(Double, transform.position, transform.rotation) as GameObject;
						}
						TriggerPulled = true;
						TriggerReleased = false;
					}
				}
				// With no ball out, the lifetime is refilled every frame, so each new ball starts
				// with the full lifeTime.
				if (instantiatedLight == null){
					lifeLeft = lifeTime;
					if (respawnDelayLeft <= 0){
						if (!respawning){
							if (SpotLight != null){
								SpotLight.light.enabled = true;
							}
						}
						// E spawns both objects here; the shadow reaches its mirrored spot on the
						// next frame, when the branch below runs.
						if (Input.GetKeyDown(KeyCode.E)){
							instantiatedLight = Instantiate(Light, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
							instantiatedDouble = Instantiate(Double, transform.position, transform.rotation) as GameObject;
							rotateX = -1 + (Random.value*2);
							rotateY = -1 + (Random.value*2);
							rotateZ = -1 + (Random.value*2);
						}
					}
				}
				else if (instantiatedLight != null){
					if (keyDownE){
						if (!Input.GetKey(KeyCode.E)){
							keyDownE = false;
						}
					}
					
					// Mirror step: the shadow is the reflection of the player's ball-height point
					// through the ball, kept on the player's z. Example: player at (0,0) and ball
					// at (3,1) give travelX = -3 and travelY = 0, so the shadow sits at (6,1). The
					// shadow stays put during a flight.
					float travelX = transform.position.x - instantiatedLight.transform.position.x;
					float travelY = transform.position.y + 1 - instantiatedLight.transform.position.y;
					
					if (!teleportingNow && instantiatedDouble != null){
						instantiatedDouble.transform.position = new Vector3(instantiatedLight.transform.position.x - travelX, instantiatedLight.transform.position.y - travelY, transform.position.z);
					}
					distanceToShadow = new Vector3(instantiatedDouble.transform.position.x, instantiatedDouble.transform.position.y, instantiatedDouble.transform.position.z) - transform.position;
					if (!teleportingNow){
						// The lifetime drains only while neither charging nor flying. Once it is
						// below zero, the ball expires: the two return effects spawn, the ball and
						// shadow are destroyed, and a 1.5 s cooldown is set.
						if (lifeLeft > 0 && !charging){
							lifeLeft -= Time.deltaTime;
						}
						else if (lifeLeft < 0){
							resetTeleport = Instantiate(TeleportBall, instantiatedDouble.transform.position, instantiatedDouble.transform.rotation) as GameObject;
							resetTeleport2 = Instantiate(TeleportBall, instantiatedLight.transform.position, instantiatedLight.transform.rotation) as GameObject;
							DestroyThese("Expired");
							respawnDelayLeft = 1.5f;
						}
					}
					// E with a ball out starts the same charge as a trigger release. Gravity goes
					// off even when blocked prevents the charge; the idle branch later in this
					// Update turns it back on when nothing is charging or flying.
					if (Input.GetKeyDown(KeyCode.E) && !keyDownE && !keyDownF){
						GetComponent<MovementWithAnimation>().SetGravity(false);
						if (!blocked){
							if (instantiatedTeleport == null){
								charging = true;
								startPos = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
								if (instantiatedCompress == null){ //test
									instantiatedCompress = Instantiate(compressing, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
								}
								
								if (instantiatedTeleport2 == null){
									instantiatedTeleport2 = Instantiate(TeleportBall, new Vector3(transform.position.x - 2 + (Random.value * 4), transform.position.y + 1 - 2 + (Random.value * 4), transform.position.z - 2 + (Random.value * 4)), transform.rotation) as GameObject;
								}
								if (instantiatedTeleport3 == null){
									instantiatedTeleport3 = Instantiate(TeleportBall, new Vector3(transform.position.x - 2 + (Random.value*4f), transform.position.y + 1 - 2 + (Random.value * 4), transform.position.z - 2 + (Random.value * 4)), transform.rotation) as GameObject;
								}
								if (instantiatedTeleport4 == null){
									instantiatedTeleport4 = Instantiate(TeleportBall, new Vector3(transform.position.x - 2 + (Random.value*4f), transform.position.y + 1 - 2 + (Random.value * 4), transform.position.z - 2 + (Random.value * 4)), transform.rotation) as GameObject;
								}
								if (instantiatedTeleport5 == null){
									instantiatedTeleport5 = Instantiate(TeleportBall, new Vector3(transform.position.x - 2 + (Random.value*4f), transform.position.y + 1 - 2 + (Random.value * 4), transform.position.z - 2 + (Random.value * 4)), transform.rotation) as GameObject;
								}
							}
						}
					}
				}
				// While charging or flying, gravity stays off and the player is held one unit
				// below startPos. During a flight, the block below then overrides this position
				// each frame with the teleport ball's position.
				if (instantiatedCompress != null || instantiatedTeleport != null){
					GetComponent<MovementWithAnimation>().SetGravity(false);
					transform.position = new Vector3 (startPos.x, startPos.y - 1, startPos.z);
				}
				if (instantiatedCompress != null){
					
					// Brightens both colours by 10/0.15, about 66.7 per second per channel, so a
					// channel starting at 1 reaches 10 after about 0.135 s, just inside the 0.15 s
					// charge.
					if (smr != null){
						color = smr.materials[0].color;
						color2 = smr.materials[1].color;
						if (color.r < 10){
							color.r += Time.deltaTime * 10 / 0.15f;
							color2.r += Time.deltaTime * 10 / 0.15f;
						}
						if (color.g < 10){
							color.g += Time.deltaTime * 10 / 0.15f;
							color2.g += Time.deltaTime * 10 / 0.15f;
						}
						if (color.b < 10){
							color.b += Time.deltaTime * 10 / 0.15f;
							color2.b += Time.deltaTime * 10 / 0.15f;
						}
						smr.materials[0].color = color;
						smr.materials[1].color = color2;
					}
					
					// After 0.15 s of charging: plays a random teleport sound, ends the charge,
					// hides the meshes and spawns the teleport ball at ball height, which starts
					// the flight.
					if (elapsed < 0.15f){
						elapsed += Time.deltaTime;
					}
					else if (elapsed >= 0.15f){
						nextClip = teleportSounds[Random.Range(0, teleportSounds.Length)];
                		audioSource.clip = nextClip;
                		audioSource.Play();
						Destroy(instantiatedCompress);
						teleportingNow = true;
						smr.enabled = false;
						scarfSMR.enabled = false;
						charging = false;
						instantiatedTeleport = Instantiate(TeleportBall, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
						elapsed = 0;
					}
				}
				// Converging effects close 15 x deltaTime of the gap per frame (a quarter per
				// frame at 60 fps) and vanish within 0.25 units of startPos.
				if (instantiatedTeleport2 != null){
					instantiatedTeleport2.transform.position = Vector3.Lerp(instantiatedTeleport2.transform.position, startPos, Time.deltaTime * 15);
					Vector3 dis = instantiatedTeleport2.transform.position - startPos;
					if (instantiatedTeleport2.transform.position == startPos || dis.magnitude <= 0.25f){
						Destroy (instantiatedTeleport2);
					}
				}
				if (instantiatedTeleport3 != null){
					instantiatedTeleport3.transform.position = Vector3.Lerp(instantiatedTeleport3.transform.position, startPos, Time.deltaTime * 15);
					Vector3 dis = instantiatedTeleport3.transform.position - startPos;
					if (instantiatedTeleport3.transform.position == startPos || dis.magnitude <= 0.25f){
						Destroy (instantiatedTeleport3);
					}
				}
				if (instantiatedTeleport4 != null){
					instantiatedTeleport4.transform.position = Vector3.Lerp(instantiatedTeleport4.transform.position, startPos, Time.deltaTime * 15);
					Vector3 dis = instantiatedTeleport4.transform.position - startPos;
					if (instantiatedTeleport4.transform.position == startPos || dis.magnitude <= 0.25f){
						Destroy (instantiatedTeleport4);
					}
				}
				if (instantiatedTeleport5 != null){
					instantiatedTeleport5.transform.position = Vector3.Lerp(instantiatedTeleport5.transform.position, startPos, Time.deltaTime * 15);
					Vector3 dis = instantiatedTeleport5.transform.position - startPos;
					if (instantiatedTeleport5.transform.position == startPos || dis.magnitude <= 0.25f){
						Destroy (instantiatedTeleport5);
					}
				}
				if (teleportingNow || respawning){
					smr.enabled = false;
					scarfSMR.enabled = false;
				}
				// Flight: the player rides on the teleport ball, which eases toward the frozen
				// shadow.
				if (teleportingNow || respawning){
					smr.enabled = false;
					scarfSMR.enabled = false;
					GetComponent<MovementWithAnimation>().SetGravity(false);
					
					if (instantiatedTeleport != null && instantiatedDouble != null){
						if (instantiatedLight != null){
							instantiatedLight.GetComponent<Lightball>().changeSize("shrink");
						}
						smr.enabled = false;
						scarfSMR.enabled = false;	
						Vector3 dif = instantiatedDouble.transform.position - instantiatedTeleport.transform.position;
						transform.position = instantiatedTeleport.transform.position;
						// The step grows with distance, but the multiplier shrinks: speedFactor =
						// 7 - distance, floored at 1. Example: at 3 units the factor is 4 and t =
						// 12 x deltaTime (0.2 at 60 fps); at 8 units the factor is 1 and t = 8 x
						// deltaTime.
						float speedFactor = 7 - distanceToShadow.magnitude;
						if (speedFactor <= 1){
							speedFactor = 1;
						}
						instantiatedTeleport.transform.position = Vector3.Lerp(instantiatedTeleport.transform.position, instantiatedDouble.transform.position, distanceToShadow.magnitude * Time.deltaTime * speedFactor);
						// dif is measured before this frame's step, so arrival is declared once
						// the ball started the frame within 1 unit of the shadow. Arrival restores
						// the meshes, starts the full respawnDelay cooldown, lands the player at
						// teleportPosition and spawns the explode effect.
						if (instantiatedTeleport.transform.position == instantiatedDouble.transform.position || dif.magnitude < 1){
							smr.enabled = true;
							scarfSMR.enabled = true;
							respawnDelayLeft = respawnDelay;
							transform.position = teleportPosition;
							teleportingNow = false;
							instantiatedExplode = Instantiate(exploding, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
							DestroyThese("Teleported");
						}
					}
					else {
						teleportingNow = false;
						DestroyThese("All");
					}
				}
				else if (!teleportingNow && !respawning){
					smr.enabled = true;
					scarfSMR.enabled = true;
					if (!charging){
						GetComponent<MovementWithAnimation>().SetGravity(true);
					}
					if (smr != null){
						color = smr.materials[0].color;
						color2 = smr.materials[1].color;
						if (color.r > 1){
							color.r -= Time.deltaTime * 15;
							color2.r -= Time.deltaTime * 15;
						}
						else if (color.r < 1){
							color.r = 1;
							color2.r = 1;
						}
						if (color.g > 1){
							color.g -= Time.deltaTime * 15;
							color2.g -= Time.deltaTime * 15;
						}
						else if (color.g < 1){
							color.g = 1;
							color2.g = 1;
						}
						if (color.b > 1){
							color.b -= Time.deltaTime * 15;
							color2.b -= Time.deltaTime * 15;
						}
						else if (color.b < 1){
							color.b = 1;
							color2.b = 1;
						}
						smr.materials[0].color = color;
						smr.materials[1].color = color2;
					}
				}
				// Cleared on every normal-mode frame, so a scripted session starts with it false.
				triggeredScripted = false;
			}
			else if (scriptedLightball){
				// Geyser mode has no charge phase: E or a trigger release fires the teleport ball
				// straight away.
				if (scriptedType == "geyser"){
					if (instantiatedDouble != null){
						teleportPosition = new Vector3(instantiatedDouble.transform.position.x, instantiatedDouble.transform.position.y - 1, instantiatedDouble.transform.position.z);
					}
					if (instantiatedLight == null){
						// Push spawns the ball and shadow together, one unit above the target on
						// the player's z, and gives the ball to the AirGeyser. Setting
						// triggeredScripted keeps the lifetime from draining.
						if (Input.GetButton("Push")){
							triggeredScripted = true;
							keyDownE = true;
							instantiatedLight = Instantiate(Light, new Vector3(scriptedTarget.transform.position.x, scriptedTarget.transform.position.y + 1, transform.position.z), scriptedTarget.transform.rotation) as GameObject;
							instantiatedDouble = Instantiate(Double, new Vector3(scriptedTarget.transform.position.x, scriptedTarget.transform.position.y + 1, transform.position.z), scriptedTarget.transform.rotation) as GameObject;
							scriptedTarget.GetComponent<AirGeyser>().setLightball(instantiatedLight);
						}
					}
					if (keyDownE && instantiatedLight != null){
						if (!Input.GetKey(KeyCode.E)){
							keyDownE = false;
						}
					}
					// Firing needs no wall contact, and with keyDownE set E is ignored until it
					// has been released since Push.
					if (Input.GetKeyDown(KeyCode.E) && !keyDownE && instantiatedLight != null && !blocked){
						if (instantiatedTeleport == null){
							instantiatedTeleport = Instantiate(TeleportBall, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
							nextClip = teleportSounds[Random.Range(0, teleportSounds.Length)];
                			audioSource.clip = nextClip;
                			audioSource.Play();
						}
						teleportingNow = true;
					}
					// While triggeredScripted is set, any frame with the trigger up counts as a
					// release.
					if (Input.GetAxis("Fire1") > -1){ 
						if (!triggeredScripted){ //sees if the trigger was released when an event wasn't triggered
							if (TriggerPulled){
								TriggerReleased = true;
								TriggerPulled = false;
							}
						}
						else {
							TriggerReleased = true;
							TriggerPulled = false;
						}
						if (Teleporting){//sets it so you can press and release the rt trigger without it teleporting
							Teleporting = false;
						}
					}				
					if (Input.GetAxis("Fire1") == -1 && !Teleporting){ //gamepad code, RT button. TriggerPulled is true when retracting or teleporting
						TriggerPulled = true;
					}
					if (TriggerPulled){//triggers the event if an event is triggered
						if (instantiatedLight == null){
							triggeredScripted = true;
						}
					}
					
					if (TriggerReleased && instantiatedLight != null && TriggerPulled && !blocked){ //if the trigger is released and it is to shoot the lightball and it isn't retracting
						nextClip = teleportSounds[Random.Range(0, teleportSounds.Length)];
                		audioSource.clip = nextClip;
                		audioSource.Play();
						Teleporting = true;
						TriggerReleased = false;
						TriggerPulled = false;
						if (instantiatedTeleport == null){
							instantiatedTeleport = Instantiate(TeleportBall, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
						}
						teleportingNow = true;
					}
					
					// Same mirror step as in the normal mode. It runs after the input checks, so a
					// ball spawned this frame already has its shadow placed.
					if (instantiatedLight != null){
						float travelX = transform.position.x - instantiatedLight.transform.position.x;
						float travelY = transform.position.y + 1 - instantiatedLight.transform.position.y;
						if (!teleportingNow){
							instantiatedDouble.transform.position = new Vector3(instantiatedLight.transform.position.x - travelX, instantiatedLight.transform.position.y - travelY, transform.position.z);
						}
						distanceToShadow = new Vector3(instantiatedDouble.transform.position.x, instantiatedDouble.transform.position.y, instantiatedDouble.transform.position.z) - transform.position;
					}
					if (teleportingNow || respawning){
						smr.enabled = false;
						scarfSMR.enabled = false;
					}
					// The lifetime drains only for a ball outside an event (triggeredScripted
					// false). On expiry it behaves as in the normal mode and also refills
					// lifeLeft.
					if (!triggeredScripted && !teleportingNow){
						if (instantiatedLight != null){
							if (lifeLeft > 0 && !charging){
								lifeLeft -= Time.deltaTime;
							}
							else if (lifeLeft < 0){
								if (resetTeleport == null){
									resetTeleport = Instantiate(TeleportBall, instantiatedDouble.transform.position, instantiatedDouble.transform.rotation) as GameObject;
								}
								if (resetTeleport2 == null){
									resetTeleport2 = Instantiate(TeleportBall, instantiatedLight.transform.position, instantiatedLight.transform.rotation) as GameObject;
								}
								DestroyThese("Expired");
								lifeLeft = lifeTime;
								respawnDelayLeft = 1.5f;
							}
						}
					}
					// This branch runs each frame of the flight, so the colour is held at 10 until
					// arrival.
					if (teleportingNow){
						if (smr != null){
							color = smr.materials[0].color;
							color2 = smr.materials[1].color;
							if (color.r < 10){
								color.r = 10;
								color2.r = 10;
							}
							if (color.g < 10){
								color.g = 10;
								color2.g = 10;
							}
							if (color.b < 10){
								color.b = 10;
								color2.b = 10;
							}
							smr.materials[0].color = color;
							smr.materials[1].color = color2;
						}
						if (instantiatedLight != null){
							instantiatedLight.GetComponent<Lightball>().changeSize("shrink");
						}
						GetComponent<MovementWithAnimation>().SetGravity(false);
						
						
						// Unlike the normal flight, the player is not moved along, and the step is
						// t = distance x deltaTime with no speedFactor. The distance is taken from
						// the unmoving player to the frozen shadow, so t stays the same each
						// frame; for example, 4 units at 60 fps gives t of about 0.067.
						if (instantiatedTeleport != null && instantiatedDouble != null){		
							Vector3 dif = instantiatedDouble.transform.position - instantiatedTeleport.transform.position;
							instantiatedTeleport.transform.position = Vector3.Lerp(instantiatedTeleport.transform.position, instantiatedDouble.transform.position, distanceToShadow.magnitude * Time.deltaTime);
							// On arrival the player lands at teleportPosition and the ball and
							// shadow are destroyed. Scripted mode itself ends only through the
							// distance check near the top of Update.
							if (instantiatedTeleport.transform.position == instantiatedDouble.transform.position || dif.magnitude < 1){
								smr.enabled = true;
								scarfSMR.enabled = true;
								respawnDelayLeft = respawnDelay;
								transform.position = teleportPosition;
								teleportingNow = false;
								GetComponent<MovementWithAnimation>().SetGravity(true);
								DestroyThese("Teleported");
							}
						}
						else {
							teleportingNow = false;
							DestroyThese("All");
						}
					}
				}
				else if (scriptedType == "minecart"){
					// The player is pinned 2 units to one side of the cart and 0.5 below it,
					// shifted by twice the cart's localForward.y, with opposite signs on the two
					// sides. Example: target y 5 and localForward.y 0.2 put the x - 2 side at y
					// 4.1 and the x + 2 side at 4.9.
					if (triggeredScripted){
						Vector3 direction = scriptedTarget.GetComponent<Minecart>().localForward;
						direction *= 2;
						if (onRight){ //if on the right
							float newY = 0;
							newY = scriptedTarget.transform.position.y - .5f - direction.y;
							transform.position = new Vector3(scriptedTarget.transform.position.x - 2, newY, transform.position.z);
						}
						else if (!onRight){ //if on the left
							float newY = 0;
							newY = scriptedTarget.transform.position.y - .5f + direction.y;
							transform.position = new Vector3(scriptedTarget.transform.position.x + 2, newY, transform.position.z);
						}
					}
					GetComponent<MovementWithAnimation>().setDir(true);
					if (instantiatedDouble != null){
						teleportPosition = new Vector3(instantiatedDouble.transform.position.x, instantiatedDouble.transform.position.y - 1, instantiatedDouble.transform.position.z);
					}
					if (instantiatedLight == null){
						// Push spawns the ball and shadow at the cart's x and the player's ball
						// height, records which side the player is on, and hands the ball to the
						// Minecart. An equal x keeps the previous onRight.
						if (Input.GetButton("Push")){
							keyDownE = true;
							triggeredScripted = true;
							instantiatedLight = Instantiate(Light, new Vector3(scriptedTarget.transform.position.x, transform.position.y + 1, transform.position.z), scriptedTarget.transform.rotation) as GameObject;
							instantiatedDouble = Instantiate(Double, new Vector3(scriptedTarget.transform.position.x, transform.position.y + 1, transform.position.z), scriptedTarget.transform.rotation) as GameObject;
							if (transform.position.x > scriptedTarget.transform.position.x){
								onRight = false;
							}
							else if (transform.position.x < scriptedTarget.transform.position.x){
								onRight = true;
							}
							scriptedTarget.GetComponent<Minecart>().setLightball(instantiatedLight);
						}
					}
					// Here keyDownE is cleared by letting go of Push rather than E.
					if (keyDownE){
						if (!Input.GetButton("Push")){
							keyDownE = false;
						}
					}
					// Neither E nor the trigger release checks blocked in this mode.
					if (Input.GetKeyDown(KeyCode.E) && instantiatedLight != null && !keyDownE){
						if (instantiatedTeleport == null){
							instantiatedTeleport = Instantiate(TeleportBall, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
							
						}
						nextClip = teleportSounds[Random.Range(0, teleportSounds.Length)];
                		audioSource.clip = nextClip;
                		audioSource.Play();
						teleportingNow = true;
					}
					if (Input.GetAxis("Fire1") > -1){ 
						if (!triggeredScripted){ //sees if the trigger was released when an event wasn't triggered
							if (TriggerPulled){
								TriggerReleased = true;
								TriggerPulled = false;
							}
						}
						else {
							TriggerReleased = true;
							TriggerPulled = false;
						}
						if (Teleporting){//sets it so you can press and release the rt trigger without it teleporting
							Teleporting = false;
						}
					}				
					else if (Input.GetAxis("Fire1") == -1 && !Teleporting){ //gamepad code, RT button. TriggerPulled is true when retracting or teleporting
						TriggerPulled = true;
					}
					
					if (TriggerReleased && instantiatedLight != null && TriggerPulled){ //if the trigger is released and it is to shoot the lightball and it isn't retracting
						nextClip = teleportSounds[Random.Range(0, teleportSounds.Length)];
                		audioSource.clip = nextClip;
                		audioSource.Play();
						Teleporting = true;
						TriggerPulled = false;
						if (instantiatedTeleport == null){
							instantiatedTeleport = Instantiate(TeleportBall, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
						}
						
						teleportingNow = true;
					}
					
					// Same expiry rule as in the geyser mode: only a ball outside an event drains
					// its lifetime.
					if (!triggeredScripted && !teleportingNow){
						if (instantiatedLight != null){
							if (lifeLeft > 0 && !charging){
								lifeLeft -= Time.deltaTime;
							}
							else if (lifeLeft < 0){
								if (resetTeleport == null){
									resetTeleport = Instantiate(TeleportBall, instantiatedDouble.transform.position, instantiatedDouble.transform.rotation) as GameObject;
								}
								if (resetTeleport2 == null){
									resetTeleport2 = Instantiate(TeleportBall, instantiatedLight.transform.position, instantiatedLight.transform.rotation) as GameObject;
								}
								DestroyThese("Expired");
								lifeLeft = lifeTime;
								respawnDelayLeft = 1.5f;
							}
						}
					}
					
					if (instantiatedLight != null){
						float travelX = transform.position.x - instantiatedLight.transform.position.x;
						float travelY = transform.position.y + 1 - instantiatedLight.transform.position.y;
						if (!teleportingNow){
							instantiatedDouble.transform.position = new Vector3(instantiatedLight.transform.position.x - travelX, instantiatedLight.transform.position.y - travelY, transform.position.z);
						}
						distanceToShadow = new Vector3(instantiatedDouble.transform.position.x, instantiatedDouble.transform.position.y, instantiatedDouble.transform.position.z) - transform.position;
					}
					if (teleportingNow || respawning){
						smr.enabled = false;
						scarfSMR.enabled = false;
					}
					// A respawn drops the player out of minecart mode at once.
					if (respawning){
						triggeredScripted = false;
						scriptedLightball = false;
						scriptedType = null;
					}
					// Flight: the ball shrinks only on the ending trip (endScriptedOnThis). The
					// player stays pinned beside the cart while the teleport ball travels at t =
					// distance x deltaTime x 3.
					if (teleportingNow){
						if (endScriptedOnThis && instantiatedLight != null){
							instantiatedLight.GetComponent<Lightball>().changeSize("shrink");
						}
						if (smr != null){
							color = smr.materials[0].color;
							color2 = smr.materials[1].color;
							if (color.r < 10){
								color.r = 10;
								color2.r = 10;
							}
							if (color.g < 10){
								color.g = 10;
								color2.g = 10;
							}
							if (color.b < 10){
								color.b = 10;
								color2.b = 10;
							}
							smr.materials[0].color = color;
							smr.materials[1].color = color2;
						}
						if (onRight){
							transform.position = new Vector3(scriptedTarget.transform.position.x - 2, scriptedTarget.transform.position.y - 0.5f, transform.position.z);
						}
						else if (!onRight){
							transform.position = new Vector3(scriptedTarget.transform.position.x + 2, scriptedTarget.transform.position.y - 0.5f, transform.position.z);
						}
						GetComponent<MovementWithAnimation>().SetGravity(false);
						if (instantiatedTeleport != null && instantiatedDouble != null){		
							Vector3 dif = instantiatedDouble.transform.position - instantiatedTeleport.transform.position;
							instantiatedTeleport.transform.position = Vector3.Lerp(instantiatedTeleport.transform.position, instantiatedDouble.transform.position, distanceToShadow.magnitude * Time.deltaTime * 3);
							// Arrival flips onRight, so the pinning above puts the player on the
							// other side of the cart afterwards. The teleport ball is destroyed
							// after every trip.
							if (instantiatedTeleport.transform.position == instantiatedDouble.transform.position || dif.magnitude < 1){
								smr.enabled = true;
								scarfSMR.enabled = true;
								respawnDelayLeft = respawnDelay;
								transform.position = teleportPosition;
								teleportingNow = false;
								GetComponent<MovementWithAnimation>().SetGravity(true);
								onRight = (onRight ? false : true);
								Destroy (instantiatedTeleport);
								// During an event, the ball and shadow survive for more trips
								// unless this is the ending one. Outside an event, every arrival
								// ends minecart mode.
								if (triggeredScripted){
									if (endScriptedOnThis){
										DestroyThese("Teleported");
										triggeredScripted = false;
										scriptedLightball = false;
										scriptedType = null;
									}
								}
								else if (!triggeredScripted){
									DestroyThese("Teleported");
									triggeredScripted = false;
									scriptedLightball = false;
									scriptedType = null;
								}
							}
						}
						else {
							teleportingNow = false;
							DestroyThese("All");
						}
					}
					else if (!teleportingNow){
						if (smr != null){
							color = smr.materials[0].color;
							color2 = smr.materials[1].color;
							if (color.r > 1){
								color.r -= Time.deltaTime * 15;
								color2.r -= Time.deltaTime * 15;
							}
							else if (color.r < 1){
								color.r = 1;
								color2.r = 1;
							}
							if (color.g > 1){
								color.g -= Time.deltaTime * 15;
								color2.g -= Time.deltaTime * 15;
							}
							else if (color.g < 1){
								color.g = 1;
								color2.g = 1;
							}
							if (color.b > 1){
								color.b -= Time.deltaTime * 15;
								color2.b -= Time.deltaTime * 15;
							}
							else if (color.b < 1){
								color.b = 1;
								color2.b = 1;
							}
							smr.materials[0].color = color;
							smr.materials[1].color = color2;
						}
					}
				}
				else if (scriptedType == "bucket"){
					if (instantiatedDouble != null){
						teleportPosition = new Vector3(instantiatedDouble.transform.position.x, instantiatedDouble.transform.position.y - 1, instantiatedDouble.transform.position.z);
					}
					if (instantiatedLight == null){
						// Push spawns at the bucket's x and the player's ball height, records the
						// side, and gives the ball to the Bucket.
						if (Input.GetButton("Push")){
							keyDownE = true;
							instantiatedLight = Instantiate(Light, new Vector3(scriptedTarget.transform.position.x, transform.position.y + 1, transform.position.z), scriptedTarget.transform.rotation) as GameObject;
							instantiatedDouble = Instantiate(Double, new Vector3(scriptedTarget.transform.position.x, transform.position.y + 1, transform.position.z), scriptedTarget.transform.rotation) as GameObject;
							triggeredScripted = true;
							if (triggeredScripted == true){
								if (transform.position.x > scriptedTarget.transform.position.x){ //if on the right
									onRight = false;
								}
								else if (transform.position.x < scriptedTarget.transform.position.x){ //if on the left
									onRight = true;
								}
							}
							scriptedTarget.GetComponent<Bucket>().setLightball(instantiatedLight);
						}
					}
					if (keyDownE){
						if (!Input.GetButton("Push")){
							keyDownE = false;
						}
					}
					if (Input.GetKeyDown(KeyCode.E) && instantiatedLight != null && !keyDownE && !blocked){
						if (instantiatedTeleport == null){
							instantiatedTeleport = Instantiate(TeleportBall, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
							
						}
						nextClip = teleportSounds[Random.Range(0, teleportSounds.Length)];
                		audioSource.clip = nextClip;
                		audioSource.Play();
						teleportingNow = true;
					}
					// The test runs the other way round from the other modes: during an event a
					// release needs a prior pull, while outside one any trigger-up frame counts as
					// released.
					if (Input.GetAxis("Fire1") > -1){ 
						if (triggeredScripted){
							if (TriggerPulled){
								TriggerReleased = true;
								TriggerPulled = false;
							}
						}
						else {
							TriggerReleased = true;
							TriggerPulled = false;
						}
						if (Teleporting){//sets it so you can press and release the rt trigger without it teleporting
							Teleporting = false;
						}
					}				
					else if (Input.GetAxis("Fire1") == -1 && !Teleporting){ //gamepad code, RT button. TriggerPulled is true when retracting or teleporting
						TriggerPulled = true;
					}
					
					// Firing by trigger requires an event in progress (triggeredScripted) rather
					// than a ball, and no wall contact.
					if (TriggerReleased && triggeredScripted && TriggerPulled && !blocked){ //if the trigger is released and it is to shoot the lightball and it isn't retracting
						nextClip = teleportSounds[Random.Range(0, teleportSounds.Length)];
                		audioSource.clip = nextClip;
                		audioSource.Play();
						Teleporting = true;
						TriggerPulled = false;
						if (instantiatedTeleport == null){
							instantiatedTeleport = Instantiate(TeleportBall, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
						}
						teleportingNow = true;
					}
					
					if (!triggeredScripted && !teleportingNow){
						if (instantiatedLight != null){
							if (lifeLeft > 0 && !charging){
								lifeLeft -= Time.deltaTime;
							}
							else if (lifeLeft < 0){
								if (resetTeleport == null){
									resetTeleport = Instantiate(TeleportBall, instantiatedDouble.transform.position, instantiatedDouble.transform.rotation) as GameObject;
								}
								if (resetTeleport2 == null){
									resetTeleport2 = Instantiate(TeleportBall, instantiatedLight.transform.position, instantiatedLight.transform.rotation) as GameObject;
								}
								DestroyThese("Expired");
								lifeLeft = lifeTime;
								respawnDelayLeft = 1.5f;
							}
						}
					}
					
					if (instantiatedLight != null){
						float travelX = transform.position.x - instantiatedLight.transform.position.x;
						float travelY = transform.position.y + 1 - instantiatedLight.transform.position.y;
						if (!teleportingNow){
							instantiatedDouble.transform.position = new Vector3(instantiatedLight.transform.position.x - travelX, instantiatedLight.transform.position.y - travelY, transform.position.z);
						}
						distanceToShadow = new Vector3(instantiatedDouble.transform.position.x, instantiatedDouble.transform.position.y, instantiatedDouble.transform.position.z) - transform.position;
					}
					if (teleportingNow || respawning){
						smr.enabled = false;
						scarfSMR.enabled = false;
					}
					if (teleportingNow){
						if (smr != null){
							color = smr.materials[0].color;
							color2 = smr.materials[1].color;
							if (color.r < 10){
								color.r = 10;
								color2.r = 10;
							}
							if (color.g < 10){
								color.g = 10;
								color2.g = 10;
							}
							if (color.b < 10){
								color.b = 10;
								color2.b = 10;
							}
							smr.materials[0].color = color;
							smr.materials[1].color = color2;
						}
						// This flight uses t = distance x deltaTime and leaves the player where it
						// is until arrival.
						if (endScriptedOnThis && instantiatedLight != null){
							instantiatedLight.GetComponent<Lightball>().changeSize("shrink");
						}
						GetComponent<MovementWithAnimation>().SetGravity(false);
						if (instantiatedTeleport != null && instantiatedDouble != null){		
							Vector3 dif = instantiatedDouble.transform.position - instantiatedTeleport.transform.position;
							instantiatedTeleport.transform.position = Vector3.Lerp(instantiatedTeleport.transform.position, instantiatedDouble.transform.position, distanceToShadow.magnitude * Time.deltaTime);
							// Arrival restores the meshes and gravity, starts the respawnDelay
							// cooldown and removes the teleport ball. The ball and shadow are kept
							// for another trip only during an event that is not the ending one.
							if (instantiatedTeleport.transform.position == instantiatedDouble.transform.position || dif.magnitude < 1){
								smr.enabled = true;
								scarfSMR.enabled = true;
								respawnDelayLeft = respawnDelay;
								_transform.position = teleportPosition;
								teleportingNow = false;
								GetComponent<MovementWithAnimation>().SetGravity(true);
								onRight = (onRight ? false : true);
								Destroy (instantiatedTeleport);
								if (triggeredScripted){
									if (endScriptedOnThis){
										DestroyThese("Teleported");
										scriptedLightball = false;
										scriptedType = null;
									}
								}
								else if (!triggeredScripted){
									DestroyThese("Teleported");
									scriptedLightball = false;
									scriptedType = null;
								}
							}
						}
						else {
							teleportingNow = false;
							DestroyThese("All");
						}
					}
					else if (!teleportingNow){
						if (smr != null){
							color = smr.materials[0].color;
							color2 = smr.materials[1].color;
							if (color.r > 1){
								color.r -= Time.deltaTime * 15;
								color2.r -= Time.deltaTime * 15;
							}
							else if (color.r < 1){
								color.r = 1;
								color2.r = 1;
							}
							if (color.g > 1){
								color.g -= Time.deltaTime * 15;
								color2.g -= Time.deltaTime * 15;
							}
							else if (color.g < 1){
								color.g = 1;
								color2.g = 1;
							}
							if (color.b > 1){
								color.b -= Time.deltaTime * 15;
								color2.b -= Time.deltaTime * 15;
							}
							else if (color.b < 1){
								color.b = 1;
								color2.b = 1;
							}
							smr.materials[0].color = color;
							smr.materials[1].color = color2;
						}
					}
				}
			}
		}
	}
}
