using UnityEngine;

/// <summary>
/// Patrols, escapes when boxed in, and charges the lightball once it has stayed within 10 units for
/// ChargeWindup seconds; it needs a CharacterController on the same object.
/// </summary>
public class MawMovement : MonoBehaviour {
	CharacterController ctrl;
	public float gravity = 9.81f;
	public float ChargeWindup;
	public float moveSpeed = 2.0f;
	public float ChargeSpeed = 4.0f;
	public float jumpSpeedMax = 2.5f;
	private bool facingRight = true;
	private Vector3 rayDir;
	private GameObject player;
	private bool charging = false;
	private float TimeLeftToCharge;
	private float jumpSpeed;
	private Vector3 toLight;
	private GameObject lightball;
	private GameObject shadow;
	private Vector3 lastMove;
	private Vector3 checkGapDir;
	private Vector3 move = Vector3.zero;
	private Vector3 trappedMove = Vector3.zero;
	private bool isPaused = false;
	private bool trapped = false;
	private int numBlocks = 0;
	private float trappedTime = 0;
	private bool jumping = false;
	private Ray rightRay;
	private Ray leftRay;
	private Ray downRightRay;
	private Ray downLeftRay;
	private RaycastHit rightRayHit;
	private RaycastHit leftRayHit;
	private RaycastHit downRightRayHit;
	private RaycastHit downLeftRayHit;

	// Use this for initialization
	void Start () {
		ctrl = GetComponent<CharacterController>();
		if (!ctrl) {
			Debug.LogError("MawMovement.Start() " + this.name + " has no CharacterController");
			// Disabling stops Update, so every later use of ctrl can assume it exists.
			this.enabled = false;
		}
		// Looked up once; the trigger and charge code call components on this object, so a Player
		// must exist at start.
		player = GameObject.FindWithTag ("Player");
		TimeLeftToCharge = ChargeWindup;
	}
	public void Paused(bool paused){
		isPaused = paused;
	}
	// Update is called once per frame
	void Update () {
		if (!isPaused) {
			rightRay = new Ray(this.transform.position, Vector3.right);
			leftRay = new Ray(this.transform.position, -Vector3.right);
			//assign left and right down rays to check if something is there
			downRightRay = new Ray (new Vector3 (this.transform.position.x + 0.5f, this.transform.position.y , this.transform.position.z), new Vector3 (1.75f, -2.5f, 0f));
			downLeftRay = new Ray (new Vector3 (this.transform.position.x - 0.5f, this.transform.position.y , this.transform.position.z), new Vector3 (-1.75f, -2.5f, 0f));
			//make sure we dont move i the z or x
			move.z = move.x = 0;
			//If not grounded then go up by a negtive gravity value (down)
			if (!ctrl.isGrounded)
				move.y -= gravity * Time.deltaTime;
			//If grounded then dont move downwards, either idling or moving
			if (ctrl.isGrounded)
				move.y = 0;
			//find the lightball
			lightball = GameObject.FindWithTag("Lightball");
			//if were not charging
			if (!charging) 
			{
				// Colour shows state: grey patrolling, blue winding up, red charging.
				renderer.material.color = Color.grey;
				//no light then once again restart the charge
				if ((lightball == null)) 	
				{
					// Without a lightball the windup restarts, so the countdown only runs while a
					// lightball exists.
					TimeLeftToCharge = ChargeWindup;
				}
				//determine whether we aren't stuck
				if (!trapped){
					//if grounded then shamble in the direction we last faced
					if (ctrl.isGrounded) {
						if (facingRight) {
							move += Vector3.right * moveSpeed;
							rayDir = new Vector3 (1.75f, -2.5f, 0);
							lastMove = Vector3.right;
						} else if (!facingRight) {
							move -= Vector3.right * moveSpeed;
							rayDir = new Vector3 (-1.75f, -2.5f, 0);
							lastMove = -Vector3.right;
						}
						//if we aren't grounded anymore, keep moving the direction we were just in
					} else {
						// In the air the horizontal speed is fixed at 1 in the last direction,
						// whatever the ground speed was.
						if (lastMove == Vector3.right) {
							move.x = 0;
							move.x += 1;
							lastMove = Vector3.right;
						} else if (lastMove == -Vector3.right) {
							move.x = 0;
							move.x -= 1;
							lastMove = -Vector3.right;
						}
					}
					//defeinite ray used to determine if we need to turn around
					Ray rayOne = new Ray (this.transform.position, rayDir);
					Debug.DrawRay(rayOne.origin, rayOne.direction, Color.yellow);
					//if there is light but it is far away
					if(lightball != null){
						toLight = lightball.transform.position - this.transform.position;
						// Patrol only moves while the lightball is more than 10 away or absent;
						// between 10 and exactly 10 nothing moves here.
						if(toLight.magnitude > 10){
							CollisionFlags flagsOne = ctrl.Move(move * Time.deltaTime);
							//if we touch the wall or hit a ledge
							if((!Physics.Raycast(rayOne, out rightRayHit, 2.5f))|| (flagsOne & CollisionFlags.Sides) != 0){
								//flip the gameobject
								facingRight = facingRight ? false : true;
								transform.Rotate(0f,180f,0f);
								//move the collider immediatly to the other DIR
								if(facingRight){
									// The 0.1 nudge pulls the body off the wall or ledge so the
									// same test does not flip it back next frame.
									transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
								}else if(!facingRight){
									transform.position = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);
								}
							}
						}
					}
					//if there is no light
					if(lightball == null){
						CollisionFlags flags = ctrl.Move(move * Time.deltaTime);
						//if we touch the wall or hit a ledge
						if((!Physics.Raycast(rayOne, out rightRayHit, 2.5f))|| (flags & CollisionFlags.Sides) != 0){
							//flip the gameobject
							facingRight = facingRight ? false : true;
							transform.Rotate(0f,180f,0f);
							//move the collider immediatly to the other DIR
							if(facingRight){
								transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
							}else if(!facingRight){
								transform.position = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);
							}
						}
					}
					//if grounded scan around your perimeter to see if you are surrounded
					if(ctrl.isGrounded){
						//if there is something directly left or right of you, count it as an obstacle you can jump over
						if(Physics.Raycast (rightRay, out rightRayHit, 2f) && rightRayHit.collider.gameObject.tag != "Player"){
							Debug.DrawRay(rightRay.origin, rightRay.direction * 2, Color.red);
							numBlocks++;
						}
						if(Physics.Raycast (leftRay, out leftRayHit, 2f) && leftRayHit.collider.gameObject.tag != "Player"){
							Debug.DrawRay(leftRay.origin, leftRay.direction * 2, Color.red);
							numBlocks++;
						}
						// if there is no ground directly diagonal left or right than count that as an obstacle you can jump over
						if((!Physics.Raycast (downRightRay, out downRightRayHit, 2f))||(Physics.Raycast (downRightRay, out downRightRayHit, 2f) && downRightRayHit.collider.gameObject.tag == "Player")){
							Debug.DrawRay(downRightRay.origin, downRightRay.direction * 2, Color.red);
							numBlocks++;
						}
						if((!Physics.Raycast (downLeftRay, out downLeftRayHit, 2f))||(Physics.Raycast (downLeftRay, out downLeftRayHit, 2f) && downLeftRayHit.collider.gameObject.tag == "Player")){
							Debug.DrawRay(downLeftRay.origin, downLeftRay.direction  *2, Color.red);
							numBlocks++;
						}
						//if theres only one block, he aint stuck though
						if(numBlocks < 2){
							// A single block is normal patrol terrain, so the count is dropped to
							// avoid piling up across frames.
							numBlocks = 0;
						}
						//we're stuck, clear trappedMove so it doesn't interfere with our decision making (probably a hacky duct tape solution, {im sorry})
						if(numBlocks >= 2){
							// Escape starts from zero motion so the direction choice below is made
							// fresh.
							trappedMove = Vector3.zero;
							trappedTime = 0;
							trapped = true;
						}
					}
				}//now if we break out of the trap
				else if (trapped){
					numBlocks = 0;
					//if we aren't on the ground then go down
					if (!ctrl.isGrounded)
						trappedMove.y -= gravity * Time.deltaTime;
					if (ctrl.isGrounded)
						trappedMove.y = 0;
					//if we are grounded and the left and right diagontals aren't ground, go towards a ledge that has a block to get out of the trap
					if(ctrl.isGrounded){
						//if we're on a tiny little platform anything goes
						if((!Physics.Raycast(downRightRay, out downRightRayHit, 2f) && (!Physics.Raycast(downLeftRay, out downLeftRayHit, 2f)) || Physics.Raycast (downRightRay, out downRightRayHit, 2f) && downRightRayHit.collider.gameObject.tag == "Player" && Physics.Raycast(downLeftRay, out downLeftRayHit, 2f) && downLeftRayHit.collider.gameObject.tag == "Player")){
							//make sure we dont idle for too long in this kind of situation
							trappedTime = 0;
							if(trappedMove == Vector3.zero){
								Ray x = new Ray(new Vector3(this.transform.position.x + 1, this.transform.position.y, this.transform.position.z), -Vector3.up);
								Ray y = new Ray(new Vector3(this.transform.position.x - 1, this.transform.position.y, this.transform.position.z), -Vector3.up);
								RaycastHit xInfo;
								RaycastHit yInfo;
								if(Physics.Raycast(x, out xInfo, 10) && Physics.Raycast(y, out yInfo, 10)){
									// Higher ground to the right (x) means a shorter drop, so it
									// heads right; a tie is a coin flip.
									if(xInfo.point.y > yInfo.point.y ) {
										if(trappedMove == Vector3.zero){
											trappedMove = Vector3.right;
										}
									} else if(xInfo.point.y < yInfo.point.y ) {
										if(trappedMove == Vector3.zero){
											trappedMove = -Vector3.right;
										}
									}else if(xInfo.point.y == yInfo.point.y){
										float RandNum = Random.value * 2;
										// Random.value can return 1.0, giving 2 after truncation;
										// the else branch sends that case right.
										float RandNum2 = (int)RandNum;
										if(RandNum2 == 0){
											trappedMove = Vector3.right;
										}
										else if(RandNum2 == 1){
											trappedMove = -Vector3.right;
										}
										else{
											trappedMove = Vector3.right;
										}
									}
								}else if(!Physics.Raycast(x, out yInfo, 10)  && !Physics.Raycast(y, out yInfo, 10) ){ 
									float RandNum = Random.value * 2;
									float RandNum2 = (int)RandNum;
									if(RandNum2 == 0){
										trappedMove = Vector3.right;
									}
									else if(RandNum2 == 1){
										trappedMove = -Vector3.right;
									}
									else{
										trappedMove = Vector3.right;
									}
								}else if(Physics.Raycast(x, out yInfo, 10) && !Physics.Raycast(y, out yInfo, 10) ){
									if(trappedMove == Vector3.zero){
										trappedMove = Vector3.right;
									}
								}else if (!Physics.Raycast(x, out yInfo, 10) && Physics.Raycast(y, out yInfo, 10) ){
									if(trappedMove == Vector3.zero){
										trappedMove = -Vector3.right;
									}
								}
							}
							//if the horizontal platforms are made of ground
						}else if((Physics.Raycast (rightRay, out rightRayHit, 2.5f)) && Physics.Raycast (leftRay, out leftRayHit, 2.5f) && rightRayHit.collider.gameObject.tag != "Player" && leftRayHit.collider.gameObject.tag != "Player"){
							Debug.DrawRay(rightRay.origin, rightRay.direction * 2.5f, Color.blue);
							Debug.DrawRay(leftRay.origin, leftRay.direction * 2.5f, Color.blue);
							jumpSpeed = jumpSpeedMax;
							trappedMove.y += 0 + jumpSpeed + 1.5f;
							jumping = true;
						}else if(Physics.Raycast (rightRay, out rightRayHit, 2.5f) && rightRayHit.collider.gameObject.tag != "Player"){
							
							// A wall on one side only sends it the other way, and only if no
							// direction is set yet.
							if(trappedMove == Vector3.zero){
								trappedMove = -Vector3.right;
							}
						}else if(Physics.Raycast (leftRay, out leftRayHit, 2.5f) && leftRayHit.collider.gameObject.tag != "Player" && trappedMove == Vector3.zero){
							trappedMove = Vector3.right;
						}
					} 
					if(jumping){
						//if the horizontal platformless air right now can't jump to anything then do a 5050 on which way you go next
						if((!Physics.Raycast (rightRay, out rightRayHit, 2f)) && !Physics.Raycast(leftRay, out leftRayHit, 2f) || Physics.Raycast (rightRay, out rightRayHit, 2f) && rightRayHit.collider.gameObject.tag == "Player" && Physics.Raycast(leftRay, out leftRayHit, 2f) && leftRayHit.collider.gameObject.tag == "Player"){
							if(trappedMove.x == 0){
								float RandNum = Random.value * 2;
								float RandNum2 = (int)RandNum;
								Debug.Log(RandNum2);
								if(RandNum2 == 0){
									trappedMove.x = Vector3.right.x;
								}
								else if(RandNum2== 1){
									trappedMove.x = -Vector3.right.x;
								}
								else{
									trappedMove.x = Vector3.right.x;
								}
							}
						}else if(!Physics.Raycast (rightRay, out rightRayHit, 2.5f) || Physics.Raycast (rightRay, out rightRayHit, 2.5f) && rightRayHit.collider.gameObject.tag == "Player"){ //if there is nothing solid directly to the right of us
							Debug.DrawRay(rightRay.origin, rightRay.direction * 2.5f, Color.green);
							if(trappedMove.x != 1){
								trappedMove.x = 1;
							}
						}else if (!Physics.Raycast (leftRay, out leftRayHit, 2.5f) || Physics.Raycast (leftRay, out leftRayHit, 2.5f) && leftRayHit.collider.gameObject.tag == "Player") {
							Debug.DrawRay(leftRay.origin, leftRay.direction * 2.5f, Color.green);
							if(trappedMove.x != -1){
								trappedMove.x = -1;
							}
						}
					}
					if(trappedMove != Vector3.zero)
						ctrl.Move(trappedMove * Time.deltaTime);
					// After 0.5 s of grounded time in the trapped state it returns to patrol.
					if(ctrl.isGrounded){
						jumping = false;
						if(trappedTime < 0.5f){
							trappedTime += Time.deltaTime;
						}else if(trappedTime >= 0.5f){
							trapped = false;
							trappedTime = 0;
						}
					}
				}
				//check whether player is near and whether we are close enough to charge
				if(lightball != null){
					toLight = lightball.transform.position - this.transform.position;
					// Within 10 units the windup counts down; at zero charging begins and lasts
					// until the lightball disappears.
					if(toLight.magnitude < 10){
						renderer.material.color = Color.blue;
						if(TimeLeftToCharge > 0){ //charge cycle
							TimeLeftToCharge -= Time.deltaTime;
						}else if(TimeLeftToCharge <= 0){
							charging = true; //charge
						}
					}
				}else{
					charging = false;
				}	
			}	
			//Lets get Charging up in here!!!!
			if(charging)
			{
				if (lightball != null) {
					renderer.material.color = Color.red;
					//moving left or right defined by the direction of the lightball
					if (ctrl.isGrounded) {
						if (lightball.transform.position.x > transform.position.x) {
							move.x += 1;
							lastMove = Vector3.right;
							rayDir = Vector3.right;
							checkGapDir = new Vector3 (1.75f, -2f, 0);
						} else if (lightball.transform.position.x < transform.position.x) {
							move.x -= 1;
							lastMove = -Vector3.right;
							rayDir = -Vector3.right;
							checkGapDir = new Vector3 (-1.75f, -2f, 0);
						}
						//if we are in the air move forward in the direction we had before
					} else {
						if (lastMove == Vector3.right) {
							move.x = 0;
							move.x += 1;
							lastMove = Vector3.right;
						} else if (lastMove == -Vector3.right) {
							move.x = 0;
							move.x -= 1;
							lastMove = -Vector3.right;
						}
					}
					//defeinite ray used to determine if we need to jump
					Ray rayOne = new Ray (this.transform.position, rayDir);
					Debug.DrawRay (rayOne.origin, (rayOne.direction * 1), Color.blue);
					RaycastHit wallHit;
					RaycastHit upperHit;
					if (Physics.Raycast (rayOne, out wallHit, 2.0f)) {
						// Scans heights 1 to 3 above the body; the first open height, or one where
						// the Player is seen, triggers a full jump.
						for (int i = 1; i < 4; i++) {
							//if there is something in direct view from the side of the player, jump as high as possible to get over it
							Ray rayTwo = new Ray (new Vector3 (transform.position.x, transform.position.y + i, transform.position.z), rayDir);
							if (wallHit.collider.gameObject.tag != "Player") {
								if (Physics.Raycast (rayTwo, out upperHit, 2.0f)) {
									if (upperHit.collider.gameObject.tag == "Player") {
										//jump to the higher of the two blocks
										if (ctrl.isGrounded) {
											jumpSpeed = jumpSpeedMax;
											move.y = 0 + jumpSpeed;
											break;
											
										}
									} 
								} else	{
									//jump to the lower of the two blocks
									if (ctrl.isGrounded) {
										jumpSpeed = jumpSpeedMax;
										move.y = 0 + jumpSpeed;
										break;
									}
								}
							}
						}
					}
					//if there is a gap between you and the light, jump
					Ray rayThree = new Ray (this.transform.position, checkGapDir);
					RaycastHit gapHit;
					// Ray reaches 1.5 along a down-forward diagonal; no hit means a gap ahead, so
					// it jumps.
					if (ctrl.isGrounded && (Physics.Raycast (rayThree, out gapHit, 1.5f) == false)) {
						if (ctrl.isGrounded) {
							jumpSpeed = jumpSpeedMax;
							move.y += jumpSpeed;
						}
					}
					//if the lightball is right above or below you, jump as you desperately claw your wayto the light
					if (lightball.transform.position.x > transform.position.x - 1) {
						if (lightball.transform.position.x < transform.position.x + 1) {
							if (ctrl.isGrounded) {
								jumpSpeed = jumpSpeedMax;
								move.y += jumpSpeed;
							}
						}
					}
					
					//Move the player left and right and up but up only when jumped
					move.x *=ChargeSpeed;
					CollisionFlags flagsTwo = ctrl.Move (move * Time.deltaTime);
					
					//if we've hit our head on something, want to make sure we dont go up vertically immediately into a wall??
					if (flagsTwo == CollisionFlags.Above) {
						if(move.y > 0){
							move.y = 0;
						}
					}
					//if we got to the light space, reset
					toLight = lightball.transform.position - this.transform.position;
					// Reaching within 1 unit of the lightball calls DestroyThese("Enemy") on the
					// player.
					if(toLight.magnitude < 1 ){
						player.GetComponent<SpawnLightball>().DestroyThese("Enemy");
					}
					//if theres no light space then idle
				}else{
					//do a nice little shake like hes upset
					Ray rayFour = new Ray (new Vector3 ( this.transform.position.x, this.transform.position.y - 0.25f, this.transform.position.z), Vector3.right);
					Ray rayFive = new Ray (new Vector3 ( this.transform.position.x, this.transform.position.y - 0.25f, this.transform.position.z), -Vector3.right);
					RaycastHit rightShakeHit;
					RaycastHit leftShakeHit;
					// Both facings step by the same amount: away from a wall on the right, else
					// away from one on the left.
					if(Physics.Raycast (rayFour, out rightShakeHit, 1.5f)){
						if(facingRight){
							transform.position = new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z);
						}else if(!facingRight){
							transform.position = new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z);
						}
					}else if(Physics.Raycast (rayFive, out leftShakeHit, 1.5f)){
						if(facingRight){
							transform.position = new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z);
						}else if(!facingRight){
							transform.position = new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z);
						}
					}
					// Charging ends here, so the next frame returns to patrol.
					charging = false;
				}
			}
		}
	}
	void OnTriggerEnter(Collider hit){
		// Touch only counts while the player is not teleporting.
		if(hit.gameObject.tag == "Player" && player.GetComponent<SpawnLightball>().isteleporting == false){
			player.GetComponent<Respawn>().RespawnPlayer();
			player.GetComponent<SpawnLightball>().DestroyThese("Enemy");
		}
	}
}
