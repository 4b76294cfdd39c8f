/// <summary>
/// Player should also have a CharacterController attached. The script rely on this to perform collision response.
/// </summary>
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : Base {

	//This is CharacterController that attached to the player
	private CharacterController ctrl; 
	
	//Set the horizontal movement speed of the player. Default setting is 4 meter per second
	public float moveSpeed = 4.0f; 
	//Set the gravity of the player. Default setting is 9.81
	public float gravity = 9.81f; 
	//Set the initial jump speed of the player. Default setting is 4
	public float jumpSpeedMax = 4;
	// Current jumping speed
	public float jumpSpeed;

	private int frameCount = 0;
	
	// For detecting movement direction
	private bool facingRight = true;

	private Vector3 move = Vector3.zero;

	void Start() {
		ctrl = (CharacterController)GetComponent(typeof(CharacterController)); 
				
		if (!ctrl) {
			Debug.LogError("Player.Start() " + this.name + " has no CharacterController");
			enabled = false;
		}
	}
	
	void Update() {
		// Change animation speeds
		animation["run"].speed = 1.75f;

		// Run Cycle obtains
		if (move.x != 0 && ctrl.isGrounded) {
			animation.CrossFade("run");
		}

		// Idle Cycle obtains
		if (move.x == 0) {
			animation.CrossFade("idle");
		}

		// Up Cycle obtains
		if (move.y > 0 && !ctrl.isGrounded) {
			animation.CrossFade("airUp");
		}

		// Down Cycle obtains
		if (move.y < 0 && !ctrl.isGrounded) {
			animation.CrossFade("airDown");
		}
		
		// Only the horizontal part is cleared each frame; move.y carries over so the jump speed
		// and the gravity pulled off it build up from frame to frame.
		move.x = move.z = 0;
		
		//--------------------------
		if (Input.GetKey("a") || Input.GetKey("left")) {
			move -= Vector3.right;
			ChangeDir("left");
		}
		
		if (Input.GetKey("d") || Input.GetKey("right")) {
			move += Vector3.right;
			ChangeDir("right");
		}
		
		// Jumping needs isGrounded, which reflects the last Move call, so a jump can only start
		// after a frame that ended on the ground.
		if (Input.GetKey("space") && ctrl.isGrounded) {
			jumpSpeed = jumpSpeedMax;
			move.y += jumpSpeed; 

		}
		//--------------------------

		
		CollisionFlags flags = ctrl.Move(move * moveSpeed * Time.deltaTime);
		
		
		// Check hit environment
		
		if ((flags & CollisionFlags.Below) != 0) {
			//If hitting ground 
			move.y = 0;
			jumpSpeed = 0.0f;
		}

		if (flags == CollisionFlags.Above) {
			//If hitting roof
			move.y = 0;			
		}

		// Gravity is applied after Move, so it only takes effect in the next frame. At 60 fps
		// move.y drops by about 0.16 each frame.
		ApplyGravity ();
		
	}

	// Rotates the player to face the given direction
	void ChangeDir(string direction) {
		// A 180 degree turn runs only when the side really changes, so holding a key does not spin
		// the player every frame.
		if (direction == "right" && !facingRight) {
			transform.Rotate(0,180,0);
			facingRight = true;
		}
		if (direction == "left" && facingRight) {
			transform.Rotate(0,180,0);
			facingRight = false;
		}
	}

	// Method that applies gravity
	void ApplyGravity ()
	{
		move.y -= gravity * Time.deltaTime;
	}
	
	// http://unity3d.com/support/documentation/Components/Character%20Controller.html
	// Adding forces lets the player push whatever rigidbody they're walking into.
	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		if(hit.rigidbody){
			// The push scales with the hit direction alone, ignoring moveSpeed, so it is the same
			// whether the player walks or falls into the body.
			hit.rigidbody.AddForce(hit.moveDirection * 50);
		}
	}
}
