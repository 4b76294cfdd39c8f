/*
 * Drives a pushable boulder on a CharacterController: other code calls SetDir to push it while it
 * is grounded, and each Update applies gravity, breaks platforms beneath it, tips it off ledges
 * and makes it glow with a button callout when the player is near. Reset starts a two-phase
 * return: the mesh shrinks to a tenth of its size while a Teleport actor is spawned, then the
 * boulder is hidden at its starting point while that actor glides there, after which the boulder
 * reappears and regrows. Paused freezes all of this. The moving flag ties pushing, falling and the
 * glow together: any of them sets it, the glow only runs while it is clear, and Update clears it
 * at the end of each unpaused frame.
 */
using UnityEngine;

public class Boulder : Base {


/*========================================MEMBER VARIABLES===================================*/
	private Vector3	travelDir		= Vector3.zero;
	/// <summary>
	/// Vertical speed carried across frames by ApplyGravity; only y is changed, and ledge tipping
	/// sets it to -4 to start a fall.
	/// </summary>
	private Vector3	move			= Vector3.zero;
	
	public float	gravity			= 9.81f;
	/// <summary>
	/// True during the first reset phase (scaling down); set to false once the mesh has reached
	/// targetScale.
	/// </summary>
	private bool	shrink			= true;

	
	
	public bool		ShowPrompt;
	public GameObject withRenderer;
	private Vector3 startingPos;
	/// <summary>
	/// While true, Update runs only the reset animation and skips movement, glow and prompt.
	/// </summary>
	public bool resetNow;
	/// <summary>
	/// Teleport actor spawned during the shrink; destroyed when it reaches startingPos, or on any
	/// frame outside a reset.
	/// </summary>
	private GameObject instantiatedTeleport;
	
	
	//private variables for handling the rock movement.
	private Vector3	currentLoc;
	private Vector3 	lastLoc;
	/// <summary>
	/// Set by SetDir, by falling and by ledge tipping; cleared at the end of every unpaused Update.
	/// </summary>
	private bool	moving			= false;
	private Vector3 rayDir;
	private CharacterController ctrl;
	/// <summary>
	/// Starting z, restored every frame so the boulder stays on its original plane.
	/// </summary>
	private float	zPos;
	/// <summary>
	/// Which side of a ledge lost ground first; it keeps its value on frames where both edge rays
	/// agree.
	/// </summary>
	private bool	RightFirst;
	private Vector3 edgePoint;
	private bool	Active;
	
	//Prompt stuff
	private GameObject ButtonCallout;
	private GameObject player;
	
	private bool isPaused		= false;
	
	public	AudioClip[] dragSounds; 
	public	AudioClip[] fallSounds;
	/// <summary>
	/// Set while no ground is within 1.75 below, so the fall sound plays once on landing.
	/// </summary>
	private bool falling		= false;
	private Vector3 startingScale;
	private Vector3 targetScale;
	private Transform rendererTransform;
	private Renderer Renderer;


/*========================================END MEMBER VARIABLES===============================*/	
	
	private void Start() {
		startingScale = (withRenderer.transform.localScale);
		// One tenth of the starting scale per axis, e.g. (3, 3, 3) gives (0.3, 0.3, 0.3).
		targetScale = startingScale/10;
		
		startingPos = (transform.position);
		
		player = GameObject.FindWithTag( "Player" );
		ctrl = GetComponent<CharacterController>();
		zPos = transform.position.z;
		// A missing controller is only logged; Start carries on.
		if( ctrl == null ){
			Debug.LogError( "Boulder.Start " + name  +" has no CharacterController." );
		}
		rendererTransform = withRenderer.transform;
		Renderer = withRenderer.renderer;
	}
	
	public void Paused( bool paused ){
		isPaused	= paused;
	}
	
	public void SetDir( Vector3 dir ){
		// Pushes are ignored while the controller is off (during a reset) or while the boulder is
		// in the air.
		if( ctrl.enabled && ctrl.isGrounded ){
			travelDir = dir;
			// SimpleMove applies its own gravity and reads speed per second, so the push is 201
			// times a 60 fps frame, about 3.35 units per second at any frame rate.
			ctrl.SimpleMove( travelDir * (1f / 60f) * 201   );
	
			//allow natural movement to stop if need be. :)
			moving = true;
			
			//SND_Rock_Drag  1 - 2
			if(!audio.isPlaying) {
				// A drag clip starts only when nothing is playing, so pushes on later frames don't
				// restart it.
				AudioClip randSound = dragSounds[ Random.Range(0, dragSounds.Length) ];
				audio.clip = randSound;
				audio.Play();
			}
		}
	}
	
	public void Reset(){
		// A call while a reset is already running does nothing, so the animation is not restarted.
		if(!resetNow)
		{
			shrink = true;
			resetNow = true;
		}
	}
	
	private void ApplyGravity(){
		if( !ctrl.isGrounded ){
			// Upward speed is dropped first; falling starts on the next airborne frame.
			if( move.y > 0 ){
				move.y = 0f;
			}else if( move.y <= 0f ){
				// Speed grows by gravity per second and the controller moves at three times it,
				// e.g. after one second airborne move.y is about -9.81 and the step is about 29.4
				// units per second.
				move.y -= gravity * Time.deltaTime;
				ctrl.Move( move * 3 * Time.deltaTime );
				moving = true;
			}
		}
		// Checked again after the Move, so landing this frame clears the stored speed.
		if( ctrl.isGrounded ){
			move.y = 0f;
		}
	}
	
	void Update(){
		if( !isPaused ){
			if(resetNow)
			{
				if(ButtonCallout != null){
					Destroy(ButtonCallout);
				}
				if(shrink)
				{
					// Each axis drops 100 units per second while above targetScale and is set to
					// it on the first frame it is at or below; at 60 fps from 3 toward 0.3 that
					// goes 1.33, then -0.33, then 0.3.
					if(withRenderer.transform.localScale != targetScale)
					{
						Vector3 size = withRenderer.transform.localScale;
						if(size.x > targetScale.x)
						{
							size.x-= (Time.deltaTime*100);
						}
						else if(size.x <= targetScale.x)
						{
							size.x = targetScale.x;
						}
						if(size.y > targetScale.y)
						{
							size.y -= Time.deltaTime *100;
						}
						else if(size.y <= targetScale.y)
						{
							size.y = targetScale.y;
						}
						if(size.z > targetScale.z)
						{
							size.z -= (Time.deltaTime*100);
						}
						else if(size.z <= targetScale.z)
						{
							size.z = targetScale.z;
						}
						withRenderer.transform.localScale = size;
						// The Teleport actor is spawned at the boulder on the first shrinking
						// frame only.
						if(instantiatedTeleport == null)
						{
							instantiatedTeleport = ActorFactory("Teleport", _transform.position, _transform.rotation);	//Insert prefab here
						}
					}
					else{
						// Reached only on a frame after all three axes equal targetScale.
						shrink = false;
					}
				}
				
				
	
				else if(!shrink)
				{
			
					// Phase two: the boulder is hidden, made non-solid and moved straight to
					// startingPos.
					if(transform.position != startingPos)
					{
						withRenderer.renderer.enabled = false;
						collider.enabled = false;
						ctrl.enabled = false;
						_transform.position = startingPos;
					}
					if(instantiatedTeleport != null)
					{
						// The distance is taken before this frame's Lerp, so it reflects last
						// frame's position.
						Vector3 dis = (instantiatedTeleport.transform.position - startingPos);
						if(withRenderer.transform.localScale == new Vector3(0.1f, 0.1f, 0.1f))
						{
							withRenderer.renderer.enabled = false;
						}
						// Each frame covers 5 × deltaTime of the remaining gap, about 8% at 60
						// fps, so the approach slows as it nears.
						instantiatedTeleport.transform.position = Vector3.Lerp(instantiatedTeleport.transform.position, startingPos, Time.deltaTime*5);
						// Within 0.2 of the start the reset ends: the rotation is fixed, the
						// teleport destroyed, and the boulder shown and solid again.
						if(dis.magnitude < 0.2f)
						{
							rendererTransform.rotation = new Quaternion(0f, 0.2f, 0f, 1.0f);
							Destroy(instantiatedTeleport);
							Renderer.enabled = true;
							_collider.enabled = true;
							ctrl.enabled = true;
							resetNow = false;
						}
					}
				}
			}
			
			// Normal play, including the frame on which a reset ends.
			if(!resetNow)
			{
				// Regrows toward startingScale at 75 per second on x and z and 95 on y; each axis
				// is set exactly once it reaches or passes its target.
				if(withRenderer.transform.localScale != startingScale)
				{
					Vector3 size = withRenderer.transform.localScale;
					if(size.x < startingScale.x)
					{
						size.x+= (Time.deltaTime*75);
					}
					else if(size.x >= startingScale.x)
					{
						size.x = startingScale.x;
					}
					if(size.y < startingScale.y)
					{
						size.y += Time.deltaTime*95;
					}
					else if(size.y >= startingScale.y)
					{
						size.y = startingScale.y;
					}
					if(size.z < startingScale.z)
					{
						size.z += (Time.deltaTime*75);
					}
					else if(size.z >= startingScale.z)
					{
						size.z = startingScale.z;
					}
					withRenderer.transform.localScale = size;
				}
				if(instantiatedTeleport != null)
				{
					Destroy(instantiatedTeleport);
				}
				ApplyGravity();
			
		
				if( ctrl.isGrounded ){
					//Cast a ray to test for breakable platform
					Ray playerBelowRay = new Ray( transform.position, - Vector3.up );
					RaycastHit hit;
				
					// With nothing within 1.75 below, the boulder is nudged down 1 unit per second
					// and marked as falling.
					if(!Physics.Raycast( playerBelowRay, out hit, 1.75f )){
						ctrl.Move( -Vector3.up * Time.deltaTime );
						falling = true;
					}
					else if(Physics.Raycast( playerBelowRay, out hit, 1.75f )){
						// A surface tagged Breakable has Break called on its BreakablePlatform
						// component on every grounded frame the boulder rests on it.
						if(hit.collider.gameObject.tag == "Breakable")
						{
							GameObject breakable = hit.collider.gameObject;
							BreakablePlatform breakScript = breakable.GetComponent<BreakablePlatform>();
							breakScript.Break();
						}
					
						Debug.DrawRay( playerBelowRay.origin, playerBelowRay.direction * 1.5f, Color.red );
						// The first grounded frame after a fall plays one random fall clip.
						if(falling) {
							AudioClip randSound = fallSounds[ Random.Range(0, fallSounds.Length) ];
							audio.clip = randSound;
							audio.Play();
							falling = false;
						}
					}
				}
				
				//Using the distance to determine if the player is in range of the rock
				//Handles the glowing feature
				Vector3 dis = (player.transform.position - _transform.position);
					// Within 5 units of the player and not moving, red rises 1 per second up to
					// 1.5 to make the glow.
					if(dis.magnitude < 5f && !moving)
					{
					
						Color color = withRenderer.renderer.material.color;
						if(color.r < 1.5f)
						{
							color.r += Time.deltaTime;
						}
						else if(color.r >= 1.5f)
						{
							color.r = 1.5f;
						}
					withRenderer.renderer.material.color = color;
						
						Ray rightRay = new Ray(_transform.position, Vector3.right);
						Ray leftRay = new Ray(_transform.position, -Vector3.right);
					
						Debug.DrawRay( rightRay.origin, rightRay.direction * 2f, Color.blue );
						Debug.DrawRay( leftRay.origin, leftRay.direction * 2f, Color.blue );
					
						// Rays of 2 units on each side: when both hit something other than the
						// player, the boulder is boxed in, so the glow fades back and the callout
						// fades out; otherwise the prompt is shown if ShowPrompt is set.
						RaycastHit hitRight, hitLeft;
					
					
					//Handles the prompt for rock movement
						if( Physics.Raycast( rightRay, out hitRight, 2f ) && hitRight.collider.gameObject.tag != "Player" && Physics.Raycast( leftRay, out hitLeft, 2f ) && hitLeft.collider.gameObject.tag != "Player" ){
							Color color1 = withRenderer.renderer.material.color;
							// Red falls at 2 per second, twice the glow rate, and is set to 1 once
							// it is at or below 1.
							if(color.r > 1f)
							{
								color1.r -= Time.deltaTime * 2f;
							}
							else if(color.r <= 1f)
							{
								color1.r = 1f;
							}
							Renderer.material.color = color1;
							if( ButtonCallout != null ){
								GUITexture callout = ButtonCallout.GetComponent<GUITexture>();
								callout.color = ChangeColor( callout.color, new Color(1f,1f,1f,0f), 1f );
								if( callout.color.a <=0f ){
									Destroy( ButtonCallout );
								}
							}
						}else if( ShowPrompt ){
						
							// The callout is created once from the B Callout2 resource, pointed at
							// this boulder and made fully transparent so it can fade in.
							if( ButtonCallout == null ){
								ButtonCallout = (GameObject)Instantiate( Resources.Load("B Callout2" ), transform.position, transform.rotation );
								ButtonCallout.GetComponent<ButtonCallout>().target = _transform;
								GUITexture callout = ButtonCallout.GetComponent<GUITexture>();
								Color alphaColor = callout.color;
								alphaColor.a = 0f;
								callout.color	= alphaColor;
							}
							
							if( ButtonCallout != null ){
								GUITexture callout = ButtonCallout.GetComponent<GUITexture>();
								callout.color = ChangeColor( callout.color, new Color(1f,1f,1f,1f), 1f );
							}
						}
					}else if(dis.magnitude >= 5f || moving) {
						
						// Far away or moving: the material is passed to ChangeColor with opaque
						// white as the target, and the callout fades out.
						withRenderer.renderer.material.color  = ChangeColor( withRenderer.renderer.material.color, new Color(1f,1f,1f,1f), 1f  );
					
						if( ButtonCallout != null ){
							GUITexture callout = ButtonCallout.GetComponent<GUITexture>();
							callout.color = ChangeColor( callout.color, new Color(1f,1f,1f,0f), 1f );
							if( callout.color.a <=0f ){
								Destroy( ButtonCallout );
							}
						}
					}
				
				// Re-enabled every normal frame, undoing the hidden state of the reset phase.
				Renderer.enabled = true;
				_collider.enabled = true;
				ctrl.enabled = true;
				resetNow = false;
				
				//ensure an anchor for the z position
				if( _transform.position.z != zPos )
				{
					_transform.position = new Vector3( _transform.position.x, _transform.position.y, zPos );
				}
				
				/****LINE CODE *****/
				Ray verifyRay1 = new Ray(new Vector3(_transform.position.x - 0.25f, _transform.position.y, _transform.position.z), -Vector3.up);
				// Two downward rays, 0.25 left and right of the centre and 2 units long, detect a
				// ledge under one side.
				Ray verifyRay2 = new Ray(new Vector3(_transform.position.x + 0.25f, _transform.position.y, _transform.position.z), -Vector3.up);
					
				RaycastHit verify1Hit, verify2Hit;
				
				// Left missing while right hits sets RightFirst; the reverse clears it.
				if (!Physics.Raycast(verifyRay1, out verify1Hit, 2f) && Physics.Raycast(verifyRay2, out verify2Hit, 2f))
				{
					Debug.DrawRay( verifyRay1.origin, verifyRay1.direction * 2f, Color.blue );
					Debug.DrawRay( verifyRay2.origin, verifyRay2.direction * 2f, Color.red );
					RightFirst = true;
				}
				else if (Physics.Raycast(verifyRay1, out verify1Hit, 2f) && !Physics.Raycast(verifyRay2, out verify2Hit, 2f)) 
				{
					Debug.DrawRay(verifyRay1.origin, verifyRay1.direction * 2f, Color.red);
					Debug.DrawRay(verifyRay2.origin, verifyRay2.direction * 2f, Color.blue);
					RightFirst = false;
				}
				
				// Once the remembered side's ray also misses, both sides are over empty space, and
				// a sideways ray low on the boulder looks for the ledge it left.
				if (RightFirst)
				{
					if (!Physics.Raycast(verifyRay2, out verify2Hit, 2f))
					{
						Debug.DrawRay(verifyRay1.origin, verifyRay1.direction * 2f, Color.red);
						Debug.DrawRay(verifyRay2.origin, verifyRay2.direction * 2f, Color.red);
						
						Ray checkRay = new Ray(new Vector3(_transform.position.x, _transform.position.y - 1.45f, _transform.position.z), Vector3.right);
						
						Debug.DrawRay(checkRay.origin, checkRay.direction * 1.25f, Color.blue );
				
						RaycastHit checkHit;
						
						if(Physics.Raycast( checkRay, out checkHit,  1.5f))
						{
							// A hit pushes the boulder 3 left and 1 down per second, sets move.y
							// to -4 so ApplyGravity carries the fall on next frame, and rolls the
							// mesh 2.5 degrees per frame.
							ctrl.Move(new Vector3(-3f, -1f,0f) * Time.deltaTime);
							move.y = -4;
							withRenderer.transform.Rotate(0,0,2.5f);
							moving = true;
						}
					}
				}
				else if (!RightFirst){
					if (!Physics.Raycast(verifyRay1, out verify1Hit, 2f))
					{
						Debug.DrawRay(verifyRay1.origin, verifyRay1.direction * 2f, Color.red);
						Debug.DrawRay(verifyRay2.origin, verifyRay2.direction * 2f, Color.red);
						
						// Mirror of the right case, but the check ray starts 1.25 below the centre
						// and looks left.
						Ray checkRay = new Ray(new Vector3(_transform.position.x , _transform.position.y - 1.25f, _transform.position.z), -Vector3.right);
						
						Debug.DrawRay(checkRay.origin, checkRay.direction * 1.25f, Color.blue );
				
						RaycastHit checkHit;
						
						if(Physics.Raycast( checkRay, out checkHit,  1.5f))
						{
							ctrl.Move(new Vector3(3f, -1f,0f) * Time.deltaTime);
							move.y = -4;
							withRenderer.transform.Rotate(0,0,-2.5f);
							moving = true;
						}
					}
				}
			}
			moving = false;
		}
	}
}
