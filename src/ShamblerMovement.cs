using UnityEngine;

/// <summary>
/// Enemy state machine: patrol, wind up after seeing the player, charge, then wait. The public
/// idle/walk/notice/charge/bite flags are set so that exactly one is true whenever they change.
/// </summary>
public class ShamblerMovement : MonoBehaviour
{

    //constant variables
    public float gravity = 9.81f; //gravity
    public float moveSpeed = 2; //walking speed
    public float ChargeSpeed = 4; //charge speed
    /// <summary>
    /// Seconds of windup before moving. Copied into TimeLeftToCharge each time a charge starts.
    /// </summary>
    public float ChargeWindup; //how long until charge begins, and what value to set TimeLeftToCharge to
    /// <summary>
    /// Seconds spent waiting after any charge ends or after contact with the player.
    /// </summary>
    public float TimeToWait = 10;
    private bool facingRight = true; //is it facing right now?
    public GameObject smr;
    public bool idle;
    public bool walk;
    public bool notice;
    public bool charge;
    public bool bite;

    //variables that change values
    private Vector3 move = Vector3.zero; //movement vector3
    private Vector3 rayDir; //ray direction, depending on which way the enemy is facing
    private GameObject player; //player (to conditionally charge at)
    private bool charging; //currently charging?
    private bool waiting; //currently waiting?
    private float TimeLeftToCharge; //how long left until charge starts
    private float TimeLeftToWait; //how long left to wait?
    private float pChargeSpeed; //predictedChargeSpeed (set to ChargeSpeed)
    private bool hitWall; //is it waiting because it hit a wall?
    private bool isPaused;
    private bool changingDir; //is the sambler changing directions right now? (done for smooth turning)
    private Quaternion targetRotation; //the direction the sambler turns to
    private int AmountAdded; //how much rotation the sambler has done to itself, currently
    private CharacterController ctrl; //character controller (to move the enemy)
    public AudioSource walkSound;
    public AudioSource chargeSound;

    /// <summary>
    /// If there is no CharacterController, the script disables itself, because Update would fail on
    /// ctrl every frame.
    /// </summary>
    void Start()
    {
        ctrl = GetComponent<CharacterController>(); //get the CharacterController
        if (!ctrl)
        {
            Debug.LogError("ShamblerMovement.Start() " + this.name + " has no CharacterController"); //print an error...
            this.enabled = false; //and disable itself to prevent weird error spam (the console lagging because of a sambler...)
        }
        // Update and OnTriggerEnter both dereference player, so an object tagged "Player" has to
        // exist when this runs.
        player = GameObject.FindWithTag("Player"); //find the player
        pChargeSpeed = ChargeSpeed; //set the predicted charge speed
    }

    /// <summary>
    /// While paused, Update does nothing at all, so the timers and any turn in progress freeze
    /// where they are.
    /// </summary>
    public void Paused(bool paused)
    {
        isPaused = paused;
    }

    //update every frame
    void Update()
    {
        if (!isPaused){
        Vector3 toPlayer = player.transform.position - transform.position; //get the vector3 between the sambler and the player
        // The enemy only runs while it is within 30 units of the player or its mesh is visible.
        // Otherwise it freezes mid-state.
        if (toPlayer.magnitude < 30 || smr.GetComponent<CheckVisibility>().Visible == true){  //if the player is within 30 units of the sambler or the sambler is visible by the camera

        //set the sambler to not be walking in any direction
        move.z = 0;
        // move.y is not cleared here, so gravity keeps building across frames while airborne.
        move.x = 0;

        //if the sambler isn't currently charging or waiting...
        if (!charging && !waiting)
        {


            //depending on which way it's facing, move the character and set the ray direction
            if (facingRight == true)
            {
                move += Vector3.right;
                // Points forward and down at the floor just ahead. If a 2.5-unit cast along it
                // finds nothing, there is a ledge.
                rayDir = new Vector3(1.75f, -2, 0);
            }
            else if (facingRight == false)
            {
                move -= Vector3.right;
                rayDir = new Vector3(-1.75f, -2, 0);
            }

            if(move.x != 0)
            {
                this.walk = true;
                this.idle = false;
                this.notice = false;
                this.charge = false;
                this.bite = false;
                walkSound.pitch = 1;
            }

            //initialize the ray that checks if it's hit the wall (based on ray direction)
            Ray wallCheckRay = new Ray(transform.position, rayDir);
            Debug.DrawRay(wallCheckRay.origin, wallCheckRay.direction, Color.yellow);

            //if the character controller isn't grounded...
            if (!ctrl.isGrounded)
            {
                // Gravity builds up in move.y for as long as the enemy is airborne, and is reset
                // to 0 once it is grounded.
                move.y -= gravity * Time.deltaTime; //set the movement Y - don't use rigidbody because it's crap
            }

            //if the character controller is grounded (i.e., standing on the floor)...
            if (ctrl.isGrounded)
            {
                move.y = 0; //Y is 0, since the enemy shouldn't be flying.
            }

            //if the enemy has been given the OK to change direction...
            if (changingDir)
            {
                //rotate it based on which way it's facing
                if (!facingRight)
                {
                    // Turning takes 90 frames of 2 degrees. Each frame also nudges the enemy 0.025
                    // units away from the wall, 2.25 units in total.
                    transform.Rotate(0, 2, 0);
                    transform.position = new Vector3(transform.position.x + 0.025f, transform.position.y, transform.position.z); //a tiny bit to prevent it getting stuck in the wall when turning (hacky, I know)
                }
                else if (facingRight)
                {
                    transform.Rotate(0, -2, 0);
                    transform.position = new Vector3(transform.position.x - 0.025f, transform.position.y, transform.position.z);
                }

                // Must stay a divisor of 180 that matches the Rotate step, or the turn ends past
                // 180 degrees.
                AmountAdded += 2; //how much it has rotated

                //if it has rotated 180 degrees, it has reached the opposite direction it was turning in. flip the current way it's facing, and set the bool and value for the script back
                if (AmountAdded >= 180)
                {
                    facingRight = facingRight == true ? false : true;
                    changingDir = false;
                    AmountAdded = 0;
                }
            }

            //if it has not been told to change direction...
            if (!changingDir)
            {
				// Turn around at a ledge (nothing under the forward ray), at the player or another
				// enemy, or when the controller reports a side-only hit.
				RaycastHit hit;
				//move the character controller based on direction
				CollisionFlags flags = ctrl.Move(move * moveSpeed * Time.deltaTime);

				//if the ray hasn't hit a wall or the ray has hit a player, enemy or the sides of the character controller, change direction
				if(Physics.Raycast(wallCheckRay, out hit, 2.5f) == false || (Physics.Raycast(wallCheckRay, out hit, 2.5f) && hit.collider.gameObject.tag == "Player") || (Physics.Raycast(wallCheckRay, out hit, 2.5f) && hit.collider.gameObject.tag == "Enemy") || (flags & CollisionFlags.Sides) != 0)
				{
					changingDir = true;
				}
            }

            //if it has not been told to change direction...
            if (!changingDir)
            {
                //Don't raycast at the player if they're not close enough. this way the enemy doesn't flip out and think something is wrong because it's pointing at many spheres (depending on height)
                Vector3 eyeHeight = new Vector3(player.transform.position.x, player.transform.position.y+1, player.transform.position.z) - transform.position; //eyeheight of the player
                // Dot > 0.9 is a cone of about 25 degrees around the facing direction. Together
                // with the 10-unit limit, this decides what the enemy can see.
                Vector3 dirCheck = eyeHeight.normalized; //for the dot product
                Vector3 facingCheck = facingRight == true ? Vector3.right : -Vector3.right; //for the same dot product

				//if the direction raycast and the direction the enemy is facing is similar (i.e., it has to be looking towards the player) and the direction raycast is less than about 10 units long...
				if(Vector3.Dot(dirCheck, facingCheck) > 0.9f && eyeHeight.magnitude < 10)
				{
					Ray playerCheckRay = new Ray(transform.position, eyeHeight);
					Debug.DrawRay(playerCheckRay.origin, playerCheckRay.direction * eyeHeight.magnitude, Color.green);
					RaycastHit playerHit;

					//if the ray has hit the player, and the distance between the enemy and what the ray has hit is too far away (i.e there's a wall inbetween them), don't continue.
					if(Physics.Raycast(playerCheckRay, out playerHit, eyeHeight.magnitude))
					{
						// The hit is accepted only within 0.75 units of the target point. Anything
						// closer means a blocker is in between.
						if (playerHit.distance < eyeHeight.magnitude - 0.75f)
						{
							charging = false;
						}
						else
						{
							// Starting a charge resets pChargeSpeed, because an earlier charge may
							// have slowed it down.
							charging = true; //otherwise, begin the charging process
							pChargeSpeed = ChargeSpeed;
							TimeLeftToCharge = ChargeWindup;
                            chargeSound.Play(); //play charging sound
						}
					}
				}
			}
        }
        //if it's charging, and is not waiting...
        else if (charging && !waiting)
        {
            //if the time left hasn't expired...
            if (TimeLeftToCharge > 0)
            {
                TimeLeftToCharge -= Time.deltaTime; //decrease it
                this.walk = false;
                this.idle = false;
                this.notice = true;
                this.charge = false;
                this.bite = false;
                //don't set the movement direction, so it doesn't move until the windup has finished
            }
            //if the timer has expired...
            else if (TimeLeftToCharge <= 0)
            {
                this.walk = false;
                this.idle = false;
                this.notice = false;
                this.charge = true;
                this.bite = false;

                // Only the pitch changes here. Playback of walkSound is not controlled by this
                // script.
                walkSound.pitch = 2;

                //move the character controller based on direction and charge speed
                if (facingRight)
                {
                    // move.x was cleared at the top of Update, so this sets it to exactly ±1
                    // rather than adding to it.
                    move += Vector3.right;
                    rayDir = new Vector3(1.75f, -2, 0);
                }
                else if (!facingRight)
                {
                    move -= Vector3.right;
                    rayDir = new Vector3(-1.75f, -2, 0);
                }

                //initialize the ray that checks if it's hit the wall (based on ray direction)
                Ray wallCheckRay = new Ray(transform.position, rayDir);
                Debug.DrawRay(wallCheckRay.origin, wallCheckRay.direction, Color.yellow);

                //if the character controller isn't grounded...
                if (!ctrl.isGrounded)
                {
                    move.y -= gravity * Time.deltaTime; //set the movement Y - don't use rigidbody because it's crap
                }

                //if the character controller is grounded (i.e., standing on the floor)...
                if (ctrl.isGrounded)
                {
                    move.y = 0; //Y is 0, since the enemy shouldn't be flying.
                }

                //if the player is on the left of the enemy but the enemy is facing right or vice versa...
                if (player.transform.position.x > transform.position.x && !facingRight)
                {
                    this.walk = false;
                    this.idle = true;
                    this.notice = false;
                    this.charge = false;
                    this.bite = false;
                    //start to slow it down
                    if (pChargeSpeed > 0)
                    {
                        pChargeSpeed -= 0.1f;
                        if (pChargeSpeed <= 0)
                        {
                            charging = false;
                            waiting = true;
                            hitWall = false;
                            TimeLeftToWait = TimeToWait;
                        }
                    }
                }
                else if (player.transform.position.x < transform.position.x && facingRight)
                {
                    this.walk = false;
                    this.idle = true;
                    this.notice = false;
                    this.charge = false;
                    this.bite = false;
                    if (pChargeSpeed > 0)
                    {
                        pChargeSpeed -= 0.1f;
                        if (pChargeSpeed <= 0)
                        {
                            charging = false;
                            waiting = true;
                            hitWall = false;
                            TimeLeftToWait = TimeToWait;
                        }
                    }
                }

				RaycastHit hit;
				//move the character controller based on direction and changed speed
				CollisionFlags flags = ctrl.Move(move * pChargeSpeed * Time.deltaTime);

                //if the ray in front of the enemy hits nothing (i.e., there's no floor ahead) or hits the player, stop charging
                if (Physics.Raycast(wallCheckRay, out hit, 2.5f) == false || (Physics.Raycast(wallCheckRay, out hit, 2.5f) && hit.collider.gameObject.tag == "Player"))
                {
                    //stop charging
                    charging = false;
                    hitWall = false;
                    waiting = true;
                    TimeLeftToWait = TimeToWait;
                    if(facingRight){
                        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                    }
                    else if (!facingRight){
                        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                    }
                }

				//if the character controller has hit it's side (i.e., either a wall or the ground)...
				if ((flags & CollisionFlags.Sides) != 0)
				{
					if (facingRight)
					{
						rayDir = Vector3.right; //reset the movement direction
					}
					else if (!facingRight)
					{
						rayDir = -Vector3.right; //reset the movement direction
					}
					Ray wallHitCheckRay = new Ray(transform.position, rayDir); //check the direction (since if it hit the ground, nothing will happen)
					RaycastHit wallHit;
					if (Physics.Raycast(wallHitCheckRay, out wallHit, 1) && wallHit.collider.gameObject.tag != "Player") //1 unit is enough
					{
						TimeLeftToWait = TimeToWait; //wait for the determined amount of wait
						charging = false; //stop charging
						// hitWall makes the wait phase back the enemy away from the wall.
						hitWall = true; //true - for velocity smoothing against the wall
						waiting = true; //will wait...to charge again

					}
				}
            }
        }

        //if it's waiting... (after a successful or unsuccessful charge)
        if (waiting)
        {
            this.walk = false;
            this.idle = !this.bite;
            this.notice = false;
            this.charge = false;
            //if it still has time left to wait...
            if (TimeLeftToWait > 0)
            {
                //and the reason it stopped was because it hit something...
                if (hitWall)
                {
                    //slowly move it away from the wall
                    if(facingRight){
                        // Backs away at 0.5 units per second, opposite the facing direction.
                        // move.x is cleared afterwards so the push never builds up.
                        move.x -= 0.5f;
                    }else if (!facingRight){
                        move.x += 0.5f;
                    }
                    ctrl.Move(move*Time.deltaTime);
                    move.x = move.z = 0;
                }
                TimeLeftToWait -= Time.deltaTime;
            }
            //otherwise...
            else if (TimeLeftToWait <= 0)
            {
                // Goes back to patrolling in the same direction. It does not turn around after the
                // wait.
                waiting = false;
                charging = false;
            }
        }
        }
        }
    }

    /// <summary>
    /// On contact, the player is respawned unless SpawnLightball reports a teleport in progress.
    /// The enemy then waits the full TimeToWait.
    /// </summary>
    void OnTriggerEnter(Collider hit){
        if(hit.gameObject.tag == "Player" && !player.GetComponent<SpawnLightball>().isteleporting){

            this.walk = false;
            this.idle = false;
            this.notice = false;
            this.charge = false;
            this.bite = true;

            charging = false;
            waiting = true;
            TimeLeftToWait = TimeToWait;
            player.GetComponent<SpawnLightball>().DestroyThese("Enemy");
            player.GetComponent<Respawn>().RespawnPlayer();
        }
    }

}
