using UnityEngine;

//Script triggered by switch1
public class Minecart : Base {
	
	public float Speed = 3f; //can be set in the inspector.
	private Vector3 Destination = Vector3.zero; //this is the where the cart is heading, normally the next node.
	private Vector3 travelDir = Vector3.zero; //direction to the next node.
	private Vector3 StartingPos = Vector3.zero; //starting position - important for when the player dies.
	private GameObject instantiatedLight; //instantiated lightball from the player.
	private GameObject player; //reference to the player object.
	private Vector3 toPlayer; //vector to the player object.
	private Color colorPreset; //variable used to allow the minecart to change back to it's original colour.
	private bool onRight; //this is used when turning into a corner
	private bool resetNow; //is the cart resetting?
	private bool activated; //this is used so the cart only brakes when the lightball has gone away.
	private GameObject instantiatedTeleport; //is there a teleport ball? this is used when resetting.
	public AudioSource audioSource; //noise that plays when the cart moves.
	public GameObject model; //model that houses the mesh renderer for the cart
	public GameObject wheels; //wheels model - this will always remain black to show direction.
	private Vector3[] locations;
	private int destinationCount;
	private int currentDestination;
	private SpawnLightball lightballScript;
	private bool isPaused; //is the game paused?
	
	private MeshRenderer smr; //mesh renderer reference
	private MeshRenderer wheelSMR; //mesh render reference for the wheels
	//related to rotation
	private float rotateThis;
	public float offset;
	public Vector3 localForward;
	
	
	private GameObject ButtonCallout; //B over switch that says "Press B"
	
	
	/// <summary>
	/// colorPreset comes from the model's renderer, which the fades write to. Without one,
	/// colorPreset stays at its default of clear black.
	/// </summary>
	void Start () {
		if(model != null){ //MAKE SURE TO ASSIGN A MODEL IN ANY OBJECTS USING THIS TO PREVENT ERRORS
			smr = model.GetComponent<MeshRenderer>(); //Gets the mesh renderer, this will help us change colours etc.
		} else
			Debug.LogError("Minecart.Start() " + name + " has now model set.");
		
		wheelSMR = wheels.GetComponent<MeshRenderer>(); //Gets the mesh renderer for the wheels.
		
		player = GameObject.FindWithTag("Player"); //We need to find the player, this is how.
		
		
		//lets you know if the script has failed for some reason.
		if(player == null){
			Debug.LogError("Minecart.Start() " + name + " could not find Player");
			enabled = false; //ensures that no further logic is computed in it's Update() function
			return;
		}
		
		//if the model has a renderer, this cuts out a small bit of script
		if(smr != null) {
			colorPreset = smr.material.color; //get the current colour of the object at the start.
		}
		
		lightballScript = player.GetComponent<SpawnLightball>();
	}
	
	/// <summary>
	/// Pausing stops all of Update, including the ride and the reset, and the cart's sound until
	/// the ride goes on.
	/// </summary>
	public void Paused(bool paused){
		isPaused = paused;
		audioSource.enabled = !paused && instantiatedLight != null;
	}
	
	public void SetStart(Vector3 startingpos){//sets the starting poisition.
		StartingPos = startingpos;
	}
	
	//below allows the cart to move round corners, i could have done the same for corners but time is limited.
	
	public void SetLocations(Vector3[] vectorArray){
		// Update indexes locations from the first frame a lightball is set, so this has to have
		// run by then. The last entry is the end of the ride.
		locations = vectorArray;
		destinationCount = locations.Length;
	}

	//debug function, may need it again.
	public void SetDestination(Vector3 destination){
		// Update overwrites Destination from locations on every moving frame, so this has no
		// lasting effect while a lightball is set.
		Destination = destination;
		travelDir = destination - transform.position;
		travelDir.Normalize();
	}

	//gets triggered from switch2_Trigger_from_SWITCH_ from Script Minecart_Switch_Text.cs,
	//should really rename it because people like you and then will get confused.
	public void Reset () {
		// The tilting in Update builds up small Z rotations, so a reset has to clear them before
		// the next ride.
		transform.rotation = new Quaternion(0, 0, 0, 1); //i made the mistake of setting the midpoint of the cart so it spins at the middle, need to reset the rotation.
		// From the next frame, Update takes the reset branch instead of moving.
		resetNow = true;
		// With activated false and no lightball, Update pins the cart to StartingPos.
		activated = false;
		audioSource.enabled = false;
		
	}
	
	//if a lightball has been spawned, setlightball is called, the lightball follows the cart when it gets there. The cart can now move.
	//i didnt do this in the inspector as theres a good chance the switch wouldnt have been easy to find having to move around the level.
	//it also allowed me to test the minecart on it's own before the gameplay was in place.
	public void setLightball(GameObject lightball){
		// A non-null lightball is what starts the ride in Update, and null stops the movement.
		instantiatedLight = lightball;
	}
	
	void Update () {
		if(!isPaused){
			if(!resetNow){ //if the minecart is resetting now dont update anything. 
				
				
				// This is measured every frame, even while riding, because it drives the 3.6
				// prompt checks below.
				toPlayer = transform.position - player.transform.position; //to player
				if(instantiatedLight != null){ //if theres a lightball in the scene, start moving.
					activated = true; //tell the other parts of the script the lightball is in use.
					audioSource.enabled = true; //we set this to off but if you fall down the hole it will disable the sound because the OnCollider exit is called so we need to re-enable
					// currentDestination stays within 0 to destinationCount-1, so this index is
					// valid once SetLocations has run.
					Destination = locations[currentDestination]; //setting the destination, we need to add to current destination at the end of the script.
					Vector3 force = Destination - _transform.position; //this is the force to move from one point to the next.
					
					localForward = _transform.TransformDirection(Vector3.right); //i am rotating around X axis so we use the right vector.
					localForward.Normalize(); //normalize works best.
					// This tilts toward the next node by comparing the y of the cart's right axis
					// with the y of the unit direction. The 0.01 dead band stops it flicking
					// between +0.25 and -0.25 degrees each frame once it is aligned.
					if(force.normalized.y > localForward.y){ //use the normalized vector so it doesnt rotate too fast.
						if(localForward.y + 0.01f < force.normalized.y) //this is really small because eg. if i was to rotate (up)(0, 10, 0)(down/right)
							transform.Rotate(0f, 0f, 0.25f); //this value works well for rotation in the right direction.
					}else if(force.normalized.y < localForward.y){
						if(localForward.y - 0.01f > force.normalized.y)
							transform.Rotate(0f, 0f, -0.25f);
					}
					
					//independant from the forward vector, the forward vector hasnt been that useful when using it with rotations.
					
					Vector3 finaldestination = locations[destinationCount-1] - _transform.position;
					
					//move the lightball with the cart
					instantiatedLight.transform.position = new Vector3(_transform.position.x, transform.position.y + 0.5f, player.transform.position.z);
					
					// Movement stops within 0.2 of the last node. At Speed 3 and 60 fps a step is
					// 0.05, so the cart cannot jump over the 0.2 window.
					if(finaldestination.magnitude > 0.2f){
						transform.position += force.normalized * Time.deltaTime  * Speed; //move the cart.
					}
					
					
					// Within 0.2 of the current node the cart moves on to the next one. At the
					// last node the ride ends, and this repeats every frame while a lightball is
					// still set.
					if(force.magnitude < 0.2f){ //to make a next node the before last node. (node 5 not 6, 6 is the last)
						if(currentDestination < destinationCount -1)
							currentDestination++;
						else if(currentDestination == destinationCount-1){
							lightballScript.scriptedLightball = false;
							lightballScript.SetFromScripted(null, null);
							lightballScript.DestroyThese("All");
							lightballScript.endScriptedOnThis = true;
							audioSource.enabled = false;
						}
					}
					
					// Each channel steps 2 per second toward colorPreset (0.04 at 50 fps) with no
					// clamp, so it settles within one step of the preset.
					if(smr != null){ //changing the colour back to the original
						Color changeCol = smr.material.color;
						if(changeCol.b > colorPreset.b){
							changeCol.b -= Time.deltaTime * 2;
						} else if(changeCol.b < colorPreset.b){
							changeCol.b += Time.deltaTime * 2;
						}
						if(changeCol.g > colorPreset.g){
							changeCol.g -= Time.deltaTime * 2;
						} else if(changeCol.g < colorPreset.g){
							changeCol.g += Time.deltaTime * 2;
						}
						if(changeCol.r > colorPreset.r){
							changeCol.r -= Time.deltaTime * 2;
						} else if(changeCol.r < colorPreset.r){
							changeCol.r += Time.deltaTime * 2;
						}
						smr.material.color = changeCol;
					}
				}if(instantiatedLight == null && !activated){ //the cart has reset and is back to start and the lightball has gone.
					transform.position = StartingPos;
				}if(toPlayer.magnitude < 3.6f){ //this is used when the player is close to the switch, blue lightball is called here.
					if(this.ButtonCallout == null){ //this prevents the callout from spamming
					   // The callout is spawned fully transparent so it fades in, and only one
					   // exists at a time.
					   this.ButtonCallout = Instantiate(Resources.Load("B Callout2"), transform.position, transform.rotation) as GameObject;//instantiate "B callout"
					   this.ButtonCallout.GetComponent <ButtonCallout> ().target = _transform;
					   GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
					   Color change = gt.color;
					   change.a = 0;
					   gt.color = change;
					}
					if(this.ButtonCallout != null){
						if(instantiatedLight == null){
						   GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
						   gt.color = ChangeColor(gt.color, new Color(1, 1, 1, 1), 1);
						}
						if(instantiatedLight != null){
						   GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
						   gt.color = ChangeColor(gt.color, new Color(1, 1, 1, 0), 1);
						}

					}
					// While the player is near and no lightball exists, the player's next
					// lightball is marked scripted with this cart as its source, every frame.
					if(instantiatedLight == null){
						lightballScript.scriptedLightball = true;
						lightballScript.SetFromScripted(gameObject, "minecart");
					}
					if(smr != null){  //this is a neater colour fade than the red.
						if(instantiatedLight == null){
							Color changeCol = smr.material.color;
							if(changeCol.b > 0){
								changeCol.b -= Time.deltaTime * 2;
							}
							if(changeCol.g > 0){
								changeCol.g -= Time.deltaTime * 2;
							}
							if(changeCol.r < 1){
								changeCol.r += Time.deltaTime * 2;
							}
							smr.material.color = changeCol;
						}
					}
				}else if(toPlayer.magnitude > 3.6f){ //if i dont check this the cart continuously changes colour to red.
					if(this.ButtonCallout != null){
						GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
						gt.color = ChangeColor(gt.color, new Color(1, 1, 1, 0), 1);
						// The callout is destroyed only once fully faded. Coming back in range
						// before then reuses it.
						if(gt.color.a <= 0){
							Destroy(this.ButtonCallout);
						}
					}
					if(instantiatedLight == null && smr != null){
						Color changeCol = smr.material.color;
						if(changeCol.b > colorPreset.b){ //change back to the original colour.
							changeCol.b -= Time.deltaTime * 2;
						} else if(changeCol.b < colorPreset.b){ //due to this being checked every frame, if the player
							changeCol.b += Time.deltaTime * 2;	// ticks (lags) then i cap it off to stop colorPreset overflow
						}
						if(changeCol.g > colorPreset.g){
							changeCol.g -= Time.deltaTime * 2;
						} else if(changeCol.g < colorPreset.g){
							changeCol.g += Time.deltaTime * 2;
						}
						if(changeCol.r > colorPreset.r){
							changeCol.r -= Time.deltaTime * 2;
						} else if(changeCol.r < colorPreset.r){
							changeCol.r += Time.deltaTime * 2;
						}
						smr.material.color = changeCol;
					}
				}
				
				//i converted the changeSize void to a function and called it when a lightball is instantiated
				//i feel bad about it but i couldnt find a better way.
				if(transform.localScale != new Vector3(1,1,1)){
					changeSize("grow");
				}
			}else if(resetNow){ //cart is resetting
				// The next ride starts again from the first node.
				currentDestination = 0; //reset our starting node (even though this is probably set before the lightball has dropped
				// If the cart is away from the start, it is hidden, a teleport ball is left where
				// it stood, and the cart snaps back at 0.1 scale.
				if(transform.position != StartingPos){ // if we havnt been able to see it go, let us destroy it.
					collider.enabled = false;
					smr.enabled = false; //turn off renderer
					wheelSMR.enabled = false;
					
					instantiatedTeleport = Instantiate(Resources.Load("TeleportBall2"), transform.position, transform.rotation) as GameObject; //instantiate a teleport ball.
				
					transform.position = StartingPos; //instantly put it to the start
					
					if(transform.localScale != new Vector3(0.1f, 0.1f, 0.1f)){ //and reset scale
						transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
					}
					
				}if(instantiatedTeleport != null){ //if we have a teleport ball then lets animate it so it lerps towards the original position.
					// The distance is taken before the lerp. Each frame covers deltaTime*5 of what
					// remains, about 8% at 60 fps, so the ball eases in and 0.2 counts as arrived.
					Vector3 toStart = instantiatedTeleport.transform.position - StartingPos;
					instantiatedTeleport.transform.position = Vector3.Lerp(instantiatedTeleport.transform.position, StartingPos, Time.deltaTime * 5);
					if(toStart.magnitude < 0.2f){ //if it has made it, we can reset the object and prepare for the minecart to be triggered again
						Destroy(instantiatedTeleport);
						collider.enabled = true;
						
						smr.enabled = true;
						wheelSMR.enabled = true;
						resetNow = false;
					} 
				} if(instantiatedTeleport == null){ // i left this here because sometimes it works and is wouldnt matter anyway because we have already done it.
					resetNow = false;
				}
			}
		}
	}
	
	/// <summary>
	/// dir must be exactly "grow" or "shrink", and anything else does nothing. Grow scales this
	/// transform toward 1 at 5 per second. Shrink scales the model's transform toward 0.1 at 1 per
	/// second. Each axis is clamped on the frame after it passes the goal.
	/// </summary>
	public void changeSize(string dir){ // i wrote a function to do this, so when calling changeSize(dir); dir can be "grow" or "shrink"
		if(dir == "grow"){
			Vector3 goalSize = new Vector3(1,1,1);
			if(transform.localScale != goalSize){
				Vector3 scale = transform.localScale;
				if(scale.x < goalSize.x){
					scale.x += Time.deltaTime * 5;
				}else if(scale.x >= goalSize.x){
					scale.x = goalSize.x;
				}
				if(scale.y < goalSize.y){
					scale.y += Time.deltaTime * 5;
				}else if(scale.y >= goalSize.y){
					scale.y = goalSize.y;
				}
				if(scale.z < goalSize.z){
					scale.z += Time.deltaTime * 5;
				}else if(scale.z >= goalSize.z){
					scale.z = goalSize.z;
				}
				transform.localScale = scale;
			}
		}else if(dir == "shrink"){
			Vector3 goalSize = new Vector3(0.1f,0.1f,0.1f);
			if(smr.transform.localScale != goalSize){
				Vector3 scale = smr.transform.localScale;
				if(scale.x > goalSize.x){
					scale.x -= Time.deltaTime * 1;
				}else if(scale.x <= goalSize.x){
					scale.x = goalSize.x;
				}
				if(scale.y > goalSize.y){
					scale.y -= Time.deltaTime * 1;
				}else if(scale.y <= goalSize.y){
					scale.y = goalSize.y;
				}
				if(scale.z > goalSize.z){
					scale.z -= Time.deltaTime * 1;
				}else if(scale.z <= goalSize.z){
					scale.z = goalSize.z;
				}
				smr.transform.localScale = scale;
			}
		}
	}
	
}
