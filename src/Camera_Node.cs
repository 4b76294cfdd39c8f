/*
 * Drives the main camera through a level using a chain of node objects. One node is active at a
 * time, and it recomputes the camera's target position every frame. Each node links forward
 * through its inspector-set next node. It learns its predecessor when that predecessor's Start
 * calls SetPrevious on it, which gives a two-way chain. Start checks each node's settings and
 * disables and tints red any that are incomplete, and the first node places the camera. In Update
 * the active node picks a target from its room type, the player and the tagged Lightball and
 * Shadow objects, eases the camera toward it, and passes control to a neighbour through Activate
 * once the player crosses a node's x position.
 */
using UnityEngine;

/// <summary>
/// Nodes are laid out along x: forward handover compares the player's x with the next node's x, and
/// backward handover compares it with this node's x.
/// </summary>
public class Camera_Node : Base {

	//Public Vars
	public Transform nextNode;
	/// <summary>
	/// Marks the node that is active at load and places the camera in Start. A node with this set
	/// never hands control back to a previous node.
	/// </summary>
	public bool LevelBeginning;
	/// <summary>
	/// Marks the final node. It is exempt from the next-node, floor, ceiling and room-type checks,
	/// and a node whose next node has this set never hands control forward to it.
	/// </summary>
	public bool LevelEnd;
	/// <summary>
	/// Lets the camera follow vertical movement, limited to a band derived from Floor and Ceiling,
	/// and holds the camera still during small jumps.
	/// </summary>
	public bool VerticalRoom;
	/// <summary>
	/// Keeps the camera at the floor–ceiling midpoint and sets depth from the room height or from
	/// the horizontal gap between the player and the Shadow object.
	/// </summary>
	public bool HorizontalRoom;
	/// <summary>
	/// Keeps the camera at the floor–ceiling midpoint and takes depth from the node spacing or the
	/// room height, whichever length is larger. Exactly one of the three room flags must be set
	/// unless LevelEnd is set, or Start disables the node.
	/// </summary>
	public bool StandardRoom;
	/// <summary>
	/// Only copied into bottomDeath in Start.
	/// </summary>
	public bool BottomOfScreenIsDeath;
	/// <summary>
	/// Its y is the upper limit of the camera band in vertical rooms and the top of the midpoint in
	/// the other room types. It is required unless LevelEnd is set.
	/// </summary>
	public Transform Ceiling;
	/// <summary>
	/// Lower counterpart of Ceiling, with the same requirement.
	/// </summary>
	public Transform Floor;
	/// <summary>
	/// Subtracted from most computed depths, so a positive value pushes the camera further back
	/// along negative z. For example, a base depth of -11.9 with zAdjustment 2 becomes -13.9.
	/// </summary>
	public float zAdjustment;

	//Private Vars
	private Transform previousNode;
	/// <summary>
	/// Only the active node computes and moves the camera. A handover clears this flag on the
	/// current node and calls Activate on the neighbour in the same frame.
	/// </summary>
	private bool ThisActive = false;
	/// <summary>
	/// Found once in Start by the Player tag and then read every frame.
	/// </summary>
	private GameObject player;
	/// <summary>
	/// Target position kept across frames. When no branch in Update assigns it, the previous target
	/// is reused and the camera keeps easing toward it.
	/// </summary>
	private Vector3 camPos;
	/// <summary>
	/// Used in vertical rooms: once the player's y is more than this distance from the camera's y,
	/// snapped is cleared so the camera follows again.
	/// </summary>
	private float playerYDif = 3;	//How close to the change the player has to be to make the camera snap

	private float groundedCount;	//For use to make sure the camera doesn't follow the player up but only does the first time they were grounded
	/// <summary>
	/// Set and read only in vertical rooms. It becomes true when the player's MovementWithAnimation
	/// reports grounded, and false when the player leaves the playerYDif band around the camera's
	/// height.
	/// </summary>
	private bool snapped;			//Used to indicate if it is time to snap or not
	/// <summary>
	/// Looked up by tag every frame in vertical rooms. While it is null, the vertical logic follows
	/// the player alone.
	/// </summary>
	private GameObject Shadow;		//The gameobject that the shadow is associated with

	/// <summary>
	/// Set to 2 immediately before each use, then subtracted from the capped depth.
	/// </summary>
	private float zScale;			//The scaling of the zAdjust

	//For horizontal room stuff
	private float currentY;
	private float lastY;

	//For end of level camera
	private bool LevelEndCamera = false;
	/// <summary>
	/// Looked up by tag every frame in vertical rooms. While it exists, the vertical room does not
	/// hand over to a neighbour.
	/// </summary>
	private GameObject Lightball;

	private bool bottomDeath = false;


	// Use this for initialization
	void Start () {
		// Read once here, so later changes to BottomOfScreenIsDeath do not reach bottomDeath.
		bottomDeath = BottomOfScreenIsDeath;

		// A Player-tagged object must exist when Start runs, because its position is read right
		// after.
		player = GameObject.FindWithTag("Player");

		//Adjusting the level based off the players start position
		// Moves the node onto the player's Z plane so node-to-node distances and camera depth are
		// measured in the player's plane.
		transform.position = new Vector3(transform.position.x, transform.position.y, player.transform.position.z);

		//Get the connect node and set the previous to this node
		if (nextNode != null) {
			// Gives the next node its back link. That node's previousNode stays unset until this
			// runs, and its backward handover depends on it.
			nextNode.GetComponent<Camera_Node>().SetPrevious(_transform);
			
			// LevelEndCamera marks this node as the last active one: it clamps the camera short of
			// the end node and never hands control forward.
			if (nextNode.GetComponent<Camera_Node>().LevelEnd == true)
				LevelEndCamera = true;
		}

		//Set the main camera to be where it's supposed to be for the beginning of the level - good for the very first node
		if (LevelBeginning == true) {
			// The first node is active from the start; every other node waits for Activate.
			ThisActive = true;
			Vector3 dir = nextNode.transform.position - transform.position;

			//Figure out the center between this camera and the next camera node
			//For X
			float thisNodesPOSX = _transform.position.x;
			float nextNodesPOSX = nextNode.transform.position.x;
			// Algebraically the midpoint of the two x values; nodes at x = 0 and x = 20 give 10.
			float distFromThisNodesPOSXToCamPosToLoaction = (thisNodesPOSX - ((thisNodesPOSX - nextNodesPOSX)/2));
			// Depth scales with the x spacing: a spacing of 20 puts the camera at z = -10.4. The
			// height comes from this node, not from Floor and Ceiling.
			camPos = new Vector3(distFromThisNodesPOSXToCamPosToLoaction, _transform.position.y, -(dir.x * .52f));
			// Set directly rather than eased, so the level opens with the camera already in place.
			Camera.main.transform.position = camPos;

		}
		else
			ThisActive = false;

		//Check for connected nodes
		if (nextNode == null && LevelEnd == false) {
			// Each failed check below logs an error, tints the node red and disables the
			// component, which stops Update. Start itself keeps running, so one node can report
			// several problems.
			Debug.LogError ("Camera_Node.Start() " + this.name + " has no Next Node set.  \nShould it be marked as the level end node?");
			_renderer.material.color = Color.red;
			this.enabled = false;
		}

		//Check if this node has both a room type set
		if ((HorizontalRoom == true && StandardRoom == true) || (HorizontalRoom == true && VerticalRoom == true) || (VerticalRoom == true && StandardRoom == true) || (HorizontalRoom == true && VerticalRoom == true && StandardRoom == true)) {
			Debug.LogError ("Camera_Node.Start() " + this.name + " has multiple room types selected \nPlease choose a signle room type.");
			_renderer.material.color = Color.red;
			this.enabled = false;
		}
		else
		{
			// Level-end nodes may have no room type.
			if ((HorizontalRoom == false && VerticalRoom == false && StandardRoom == false) && LevelEnd == false)
			{
				Debug.LogError ("Camera_Node.Start() " + this.name + " does not have a room type selected \nPlease choose a room type.");
				_renderer.material.color = Color.red;
				this.enabled = false;
			}
		}

		//Throw a warning but don't mark it as done
		if (LevelBeginning == true && LevelEnd == true)
			Debug.LogWarning ("Camera_Node.Start() " + this.name + " is set as both the level end and level beginning.");

		//No Floor
		if (Floor == null && LevelEnd == false) {
			// Update reads Floor and Ceiling positions in every room type, so both are required
			// here unless the node is the level end.
			Debug.LogError ("Camera_Node.Start() " + this.name + " does not have a Floor set.");
			_renderer.material.color = Color.red;
			this.enabled = false;
		}

		//No Ceiling
		if (Ceiling == null && LevelEnd == false) {
			Debug.LogError ("Camera_Node.Start() " + this.name + " does not have a Ceiling set.");
			_renderer.material.color = Color.red;
			this.enabled = false;
		}


	}

	/// <summary>
	/// Called by the preceding node's Start. The stored transform is where backward handover sends
	/// control.
	/// </summary>
	public void SetPrevious(Transform previous) {
		previousNode = previous;
	}

	/// <summary>
	/// Called by a neighbour during handover, which clears its own ThisActive just before calling
	/// this.
	/// </summary>
	public void Activate() {
		ThisActive = true;
	}


	// Update is called once per frame
	void Update () {
		//Turn off the camera nodes mesh renderer
		_renderer.enabled = false;

		//Check for no connected nodes me be being done after the LevelEnd check
		//allow for no connected nodes
		if (previousNode == null && nextNode == null) {
			// Runs on every node, active or not. A node with neither a previous nor a next link
			// disables itself.
			Debug.LogError ("Camera_Node.Start() " + this.name + " has no connected nodes.");
			this.enabled = false;
		}

		//This is the update function for when the camera node is the active one.  Focusing
		if (ThisActive == true){

			// Only the first room flag found true is used; Start has already disabled nodes with
			// more than one set.
			if (StandardRoom == true)
			{
				// Looked up by tag every frame. While it exists, the camera follows its x instead
				// of the player's, and node handover is blocked.
				GameObject lightBall = GameObject.FindWithTag("Lightball");

				if (nextNode != null) {

					// Vector from this node to the next. Its x spacing sets depth for wide
					// sections, and its length is compared with the floor-to-ceiling span.
					Vector3 dir = nextNode.transform.position - _transform.position;

					// Floor-to-ceiling vector; its y is the room height used for depth in tall
					// sections.
					Vector3 ceilAndFloor = Ceiling.position - Floor.position;
					float lengthOfCeilFloor = ceilAndFloor.y;
					float floorY = Floor.position.y;
					float ceilY = Ceiling.position.y;
					// Half the room height; adding it to floorY gives the centre the camera stays
					// on. A floor at 0 and a ceiling at 10 give a centre of 5.
					float midPoint = (ceilY-floorY)/2;
					float cameraPosMidpoint = floorY + midPoint;

					//If this is not the first or last node or the camera is not on the last node
					if (LevelBeginning == false && LevelEndCamera == false)
					{
						//If the distance from this node to the next is greater then the distance from the bottom tile to the top then the height wont change
						//but the out distance will be changed based off the players position.

						if (dir.magnitude > ceilAndFloor.magnitude)
						{
							// Middle node whose next node is farther away than the room is tall.
							// Depth is -(dir.x × 0.52) - 1.5 - zAdjustment, so a spacing of 20
							// with zAdjustment 0 gives -11.9. If the two lengths are exactly
							// equal, neither branch runs and the previous target stays.
							if (lightBall == null)
							{
								float distAway = (-(dir.x * .52f) - 1.5f);//These -1.5f fix a position issue i can't get to the bottom of
								distAway -= zAdjustment;
								camPos = new Vector3(player.transform.position.x,  cameraPosMidpoint, distAway);
							}
							else if (lightBall != null)
							{
								float distAway = (-(dir.x * .52f) - 1.5f);
								distAway -= zAdjustment;
								camPos = new Vector3(lightBall.transform.position.x, cameraPosMidpoint, distAway);
							}
						}
						//If the distance from this node to the next is less then the distance from the bottom tile and the top tile then the height shall change
						//to reside in the middle of the bottom and top tile.  The height will not matter the position from the player/lightball.  Although the 
						//X and ZOUT will rely on if the respective lightball and player exist in the game

						else if (dir.magnitude < ceilAndFloor.magnitude)
						{
							// Tall section: depth is -(height × 1.2) - zAdjustment, independent of
							// node spacing. A 10-unit room with zAdjustment 0 gives -12.
							if (lightBall == null)
							{
								float distAway = -(lengthOfCeilFloor*1.2f);
								distAway -= zAdjustment;
								camPos = new Vector3(player.transform.position.x, cameraPosMidpoint, distAway);
							}
							else if (lightBall != null)
							{
								float distAway = -(lengthOfCeilFloor*1.2f);
								distAway -= zAdjustment;
								camPos = new Vector3(lightBall.transform.position.x,  cameraPosMidpoint, distAway);
							}
						}
					}

					//In the first node of the level
					else if (LevelBeginning == true && LevelEndCamera == false)
					{
						// First node: the camera's x is kept at or right of checkPoint, so it does
						// not pan left of the level's start.
						if (dir.magnitude > ceilAndFloor.magnitude)
						{
							float distAway = (-(dir.x * .52f) - 1.5f);
							// tempFix is taken before zAdjustment is applied. Substituting
							// distAway gives tempFix = dir.x × 0.52, so for a spacing of 20 with
							// the node at x = 0, checkPoint is 10.4.
							float tempFix = -(distAway-1) - 2.5f;
							float checkPoint =  _transform.position.x + tempFix;
							distAway -= zAdjustment;

							// With no lightball, the camera follows the player but not left of
							// checkPoint. When a lightball exists, the result is the lightball's x
							// clamped to checkPoint, whichever side the player is on.
							if (player.transform.position.x > checkPoint)
							{
								if (lightBall == null)
								{
									
									camPos = new Vector3(player.transform.position.x, cameraPosMidpoint, distAway);
								}
								else if (lightBall != null)
								{
									if (lightBall.transform.position.x > checkPoint)
									{
										camPos = new Vector3(lightBall.transform.position.x, cameraPosMidpoint, distAway);
									}
									else if (lightBall.transform.position.x <= checkPoint)
									{
										camPos = new Vector3(checkPoint, cameraPosMidpoint, distAway);
									}
								}
							}
							else if (player.transform.position.x <= checkPoint)
							{
								if (lightBall == null)
								{
									camPos = new Vector3(checkPoint, cameraPosMidpoint, distAway);
								}
								else if (lightBall != null)
								{
									if (lightBall.transform.position.x > checkPoint)
									{
										camPos = new Vector3(lightBall.transform.position.x,  cameraPosMidpoint, distAway);
									}
									else if (lightBall.transform.position.x <= checkPoint)
									{
										camPos = new Vector3(checkPoint, cameraPosMidpoint, distAway);
									}
								}
							}
						}
						else if (dir.magnitude < ceilAndFloor.magnitude)
						{
							float distAway = -(lengthOfCeilFloor*1.2f);
							// In a tall first section, tempFix = height × 1.2 - 1.5, so a 10-unit
							// room puts checkPoint 10.5 right of this node.
							float tempFix = -(distAway-1) - 2.5f;
							float checkPoint =  _transform.position.x + tempFix;
							distAway -= zAdjustment;

							if (player.transform.position.x > checkPoint)
							{
								if (lightBall == null)
								{
									camPos = new Vector3(player.transform.position.x, cameraPosMidpoint, distAway);
								}
								else if (lightBall != null)
								{
									if (lightBall.transform.position.x > checkPoint)
									{
										camPos = new Vector3(lightBall.transform.position.x,  cameraPosMidpoint, distAway);
									}
									else if (lightBall.transform.position.x <= checkPoint)
									{
										camPos = new Vector3(checkPoint,  cameraPosMidpoint, distAway);
									}
								}
							}
							else if (player.transform.position.x <= checkPoint)
							{
								if (lightBall == null)
								{
									camPos = new Vector3(checkPoint, cameraPosMidpoint, distAway);
								}
								else if (lightBall != null)
								{
									if (lightBall.transform.position.x <= checkPoint)
									{
										camPos = new Vector3(checkPoint,  cameraPosMidpoint, distAway);
									}
									else if (lightBall.transform.position.x > checkPoint)
									{
										camPos = new Vector3(lightBall.transform.position.x,  cameraPosMidpoint, distAway);
									}
								}
							}
						}
					}

					//In the last node (not the level beginning or the activated lastnode for the camera transition)
					else if (LevelBeginning == false && LevelEndCamera == true)
					{
						// Last active node before the level end: the same clamp mirrored, keeping
						// the camera's x at or left of a checkPoint measured back from the end
						// node.
						if (dir.magnitude > ceilAndFloor.magnitude)
						{
							float distAway = (-(dir.x * .52f) - 1.5f);
							float tempFix = -(distAway-1) - 2.5f;
							// Measured leftward from the end node. With this node at x = 20 and
							// the end node at x = 40, checkPoint is 40 - 10.4 = 29.6.
							float checkPoint = nextNode.position.x - tempFix;
							distAway -= zAdjustment;

							// A player left of checkPoint is followed; at or past it, the camera
							// stops at checkPoint. A lightball, when present, takes the player's
							// place under the same limit.
							if (player.transform.position.x < checkPoint)
							{
								if (lightBall == null)
								{
									
									camPos = new Vector3(player.transform.position.x, cameraPosMidpoint, distAway);
								}
								else if (lightBall != null)
								{
									if (lightBall.transform.position.x <= checkPoint)
									{
										camPos = new Vector3(lightBall.transform.position.x, cameraPosMidpoint, distAway);
									}
									else if (lightBall.transform.position.x > checkPoint)
									{
										camPos = new Vector3(checkPoint, cameraPosMidpoint, distAway);
									}
								}
							}
							else if (player.transform.position.x >= checkPoint)
							{
								if (lightBall == null)
								{
									camPos = new Vector3(checkPoint, cameraPosMidpoint, distAway);
								}
								else if (lightBall != null)
								{
									if (lightBall.transform.position.x <= checkPoint)
									{
										camPos = new Vector3(lightBall.transform.position.x,  cameraPosMidpoint, distAway);
									}
									else if (lightBall.transform.position.x > checkPoint)
									{
										camPos = new Vector3(checkPoint, cameraPosMidpoint, distAway);
									}
								}
							}
						}
						else if (dir.magnitude < ceilAndFloor.magnitude)
						{
							float distAway = -(lengthOfCeilFloor*1.2f);
							float tempFix = -(distAway-1) - 2.5f;
							// A tall final section uses tempFix = height × 1.2 - 1.5, measured
							// back from the end node.
							float checkPoint = nextNode.position.x - tempFix;
							distAway -= zAdjustment;

							if (player.transform.position.x < checkPoint)
							{
								if (lightBall == null)
								{
									camPos = new Vector3(player.transform.position.x, cameraPosMidpoint, distAway);
								}
								else if (lightBall != null)
								{
									if (lightBall.transform.position.x < checkPoint )
									{
										camPos = new Vector3(lightBall.transform.position.x,  cameraPosMidpoint, distAway);
									}
									else if (lightBall.transform.position.x >= checkPoint)
									{
										camPos = new Vector3(checkPoint,  cameraPosMidpoint, distAway);
									}
								}
							}
							else if (player.transform.position.x >= checkPoint)
							{
								if (lightBall == null)
								{
									camPos = new Vector3(checkPoint, cameraPosMidpoint, distAway);
								}
								else if (lightBall != null)
								{
									if (lightBall.transform.position.x < checkPoint)
									{
										camPos = new Vector3(lightBall.transform.position.x,  cameraPosMidpoint, distAway);
									}
									else if (lightBall.transform.position.x >= checkPoint)
									{
										camPos = new Vector3(checkPoint,  cameraPosMidpoint, distAway);
									}
								}
							}
						}
					}

					//Node Change
					if (player.transform.position.x > nextNode.transform.position.x && nextNode.GetComponent<Camera_Node>().LevelEnd == false) {
						// Forward handover needs three things: the player past the next node's x,
						// a next node that is not the level end, and no lightball. This frame's
						// target is already computed, and the camera still eases toward it below.
						if (lightBall == null)
						{
							ThisActive = false;
							nextNode.GetComponent<Camera_Node>().Activate();
						}
					}
				
					// Backward handover happens when the player goes left of this node's x; the
					// first node never hands back.
					if (player.transform.position.x < _transform.position.x && LevelBeginning == false) {
						if (lightBall == null)
						{
							ThisActive = false;
							previousNode.GetComponent<Camera_Node>().Activate();
						}
					}




				}

				//Move the camera towards the spot we want
				if (Camera.main.transform.position != camPos)
				{
					// Closes a fixed fraction of the remaining distance each frame. At 60 frames
					// per second, 5 × deltaTime is about 0.083, so about 8% of the gap closes per
					// frame. Vector3.Lerp clamps the fraction to 1, so a frame longer than 0.2
					// seconds lands exactly on the target.
					if (Camera.main.transform.position.z != camPos.z)
						Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 5 * Time.deltaTime);
					else
						Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 5 * Time.deltaTime);
				}


			}//end of standard room
			else if (VerticalRoom == true)
			{
				//Check next node
				if (nextNode != null) {
					
					// x follows the player or lightball with the same start and end clamps as the
					// standard room, while y follows vertical movement within a band inside Floor
					// and Ceiling.
					Vector3 dir = nextNode.transform.position - _transform.position;
					Shadow = GameObject.FindWithTag("Shadow");
					Lightball = GameObject.FindWithTag("Lightball");

					// Base depth from node spacing, before zAdjustment. It also feeds tempFix, so
					// the checkpoints match the standard room's wide case.
					float distAway = (-(dir.x * .52f) - 1.5f);

					// Current camera depth, negative behind the play plane. The further back the
					// camera sits, the narrower the vertical band.
					float vertPos = Camera.main.transform.position.z;

					//Floor
					float floorY = Floor.transform.position.y + (-vertPos/2 - 1);
					// Each bound moves inward by half the camera distance minus 1. With the camera
					// at z = -12, floorY is Floor.y + 5 and ceilingY is Ceiling.y - 5. Because
					// depth is read from the camera each frame, the band shifts while the camera
					// zooms.
					float ceilingY = Ceiling.transform.position.y - (-vertPos/2 - 1);

					float tempFix = -(distAway-1) - 2.5f;
					float checkPoint =  _transform.position.x + tempFix;
					// checkPoint limits x on the first node and checkPoint2 on the last active
					// node; middle nodes use neither.
					float checkPoint2 = nextNode.position.x - tempFix;

					//For the player being lower then the floor
					if (player.transform.position.y < floorY)
					{
						// No shadow: the camera follows the player's x and holds y at floorY while
						// the player is below the band.
						if (Shadow == null)
						{
							if (LevelBeginning == false && LevelEndCamera == false) {
								distAway -= zAdjustment;
								camPos = new Vector3(player.transform.position.x, floorY, distAway);
							} else if (LevelBeginning == true && LevelEndCamera == false) {
								if (player.transform.position.x > checkPoint) {
									distAway -= zAdjustment;
									camPos = new Vector3(player.transform.position.x, floorY, distAway);
								} else if (player.transform.position.x <= checkPoint) {
									distAway -= zAdjustment;
									camPos = new Vector3(checkPoint, floorY, distAway);
								}
							} else if (LevelBeginning == false && LevelEndCamera == true) {
								if (player.transform.position.x < checkPoint2) {
									distAway -= zAdjustment;
									camPos = new Vector3(player.transform.position.x, floorY, distAway);
								} else if (player.transform.position.x >= checkPoint2) {
									distAway -= zAdjustment;
									camPos = new Vector3(checkPoint2, floorY, distAway);
								}
							}
						}
						else if (Shadow != null)
						{
							// With a shadow, a target is set only while the shadow lies strictly
							// between Floor and Ceiling; otherwise camPos keeps its last value.
							if (Shadow.transform.position.y > Floor.transform.position.y)
							{
								if (Shadow.transform.position.y < Ceiling.transform.position.y)
								{
									Vector3 dist = player.transform.position - Shadow.transform.position;
									// Depth grows with the vertical gap between player and shadow,
									// 1.2 units back per unit of gap.
									float distFinal = (dist.y*1.2f);
									// Both values are negative, so this keeps the camera at least
									// as far back as the base depth. With a cap of -11.9, a gap of
									// 8 gives -9.6, which is replaced by -11.9; a gap of 15 gives
									// -18, which stays.
									if (distFinal > distAway - zAdjustment)
									{
										distFinal = distAway - zAdjustment;
									}

									if (Shadow.transform.position.y > Floor.transform.position.y)
									{
										if (LevelBeginning == false && LevelEndCamera == false) {
											zScale = 2;
											// Follows the lightball's height but not below floorY;
											// zScale pulls the camera 2 further back.
											if (Lightball.transform.position.y > floorY) {
												camPos = new Vector3(Lightball.transform.position.x, Lightball.transform.position.y, distFinal-zScale);
											} else if (Lightball.transform.position.y <= floorY) {
												camPos = new Vector3(Lightball.transform.position.x, floorY, distFinal-zScale);
											}
										} else if (LevelBeginning == true && LevelEndCamera == false) {
											if (player.transform.position.x > checkPoint) {
												zScale = 2;
												if (Lightball.transform.position.y > floorY) {
													camPos = new Vector3(Lightball.transform.position.x,  Lightball.transform.position.y, distFinal-zScale);
												} else if (Lightball.transform.position.y <= floorY) {
													camPos = new Vector3(Lightball.transform.position.x, floorY, distFinal-zScale);
												}
											} else if (player.transform.position.x <= checkPoint) {
												zScale = 2;
												if (Lightball.transform.position.y > floorY) {
													camPos = new Vector3(checkPoint, Lightball.transform.position.y, distFinal-zScale);
												} else if (Lightball.transform.position.y <= floorY) {
													camPos = new Vector3(checkPoint, floorY, distFinal-zScale);
												}
											}
										} else if (LevelBeginning == false && LevelEndCamera == true) {
											if (player.transform.position.x < checkPoint2) {
												zScale = 2;
												if (Lightball.transform.position.y > floorY) {
													camPos = new Vector3(Lightball.transform.position.x,  Lightball.transform.position.y, distFinal-zScale);
												} else if (Lightball.transform.position.y <= floorY) {
													camPos = new Vector3(Lightball.transform.position.x, floorY, distFinal-zScale);
												}
											} else if (player.transform.position.x >= checkPoint2) {
												zScale = 2;
												if (Lightball.transform.position.y > floorY) {
													camPos = new Vector3(checkPoint2, Lightball.transform.position.y, distFinal-zScale);
												} else if (Lightball.transform.position.y <= floorY) {
													camPos = new Vector3(checkPoint2, floorY, distFinal-zScale);
												}
											}
										}

									}
									else if (Shadow.transform.position.y <= Floor.transform.position.y)
									{
										if (LevelBeginning == false && LevelEndCamera == false) {
											distAway -= zAdjustment;
											camPos = new Vector3(player.transform.position.x, floorY, distAway);
										} else if (LevelBeginning == true && LevelEndCamera == false) {
											if (player.transform.position.x > checkPoint) {
												distAway -= zAdjustment;
												camPos = new Vector3(player.transform.position.x, floorY, distAway);
											} else if (player.transform.position.x <= checkPoint) {
												distAway -= zAdjustment;
												camPos = new Vector3(checkPoint, floorY, distAway);
											}
										} else if (LevelBeginning == false && LevelEndCamera == true) {
											if (player.transform.position.x < checkPoint2) {
												distAway -= zAdjustment;
												camPos = new Vector3(player.transform.position.x, floorY, distAway);
											} else if (player.transform.position.x >= checkPoint2) {
												distAway -= zAdjustment;
												camPos = new Vector3(checkPoint2, floorY, distAway);
											}
										}
									}
								}
							}
						}
					}
					//For the player being higher then the ceiling
					else if (player.transform.position.y > ceilingY)
					{
						// Above the band with no shadow, y is held at ceilingY.
						if (Shadow == null)
						{
							if (LevelBeginning == false && LevelEndCamera == false) {
								distAway -= zAdjustment;
								camPos = new Vector3(player.transform.position.x, ceilingY, distAway);
							} else if (LevelBeginning == true && LevelEndCamera == false) {
								if (player.transform.position.x > checkPoint) {
									distAway -= zAdjustment;
									camPos = new Vector3(player.transform.position.x, ceilingY, distAway);
								} else if (player.transform.position.x <= checkPoint) {
									distAway -= zAdjustment;
									camPos = new Vector3(checkPoint, ceilingY, distAway);
								}
							} else if (LevelBeginning == false && LevelEndCamera == true) {
								if (player.transform.position.x < checkPoint2) {
									distAway -= zAdjustment;
									camPos = new Vector3(player.transform.position.x, ceilingY, distAway);
								} else if (player.transform.position.x >= checkPoint2) {
									distAway -= zAdjustment;
									camPos = new Vector3(checkPoint2, ceilingY, distAway);
								}
							}
						}
						else if (Shadow != null)
						{
							if (Shadow.transform.position.y > Floor.transform.position.y)
							{
								if (Shadow.transform.position.y < Ceiling.transform.position.y)
								{
									// The shadow is below the player here, so dist.y is negative
									// and player.y + dist.y/2 is the height halfway between them.
									Vector3 dist = Shadow.transform.position - new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
									float distFinal = (dist.y*1.2f);
									if (distFinal > distAway - zAdjustment)
									{
										distFinal = distAway - zAdjustment;
									}

									// The camera aims at that halfway height until it reaches
									// ceilingY, where it stops. Depth is the capped distFinal
									// moved 2.5 further back.
									if (player.transform.position.y + dist.y/2 < ceilingY)
									{
										if (LevelBeginning == false && LevelEndCamera == false) {
											camPos = new Vector3(Lightball.transform.position.x, player.transform.position.y + dist.y/2, distFinal-2.5f);
										} else if (LevelBeginning == true && LevelEndCamera == false) {
											if (player.transform.position.x > checkPoint) {
												camPos = new Vector3(player.transform.position.x, player.transform.position.y + dist.y/2, distFinal-2.5f);
											} else if (player.transform.position.x <= checkPoint) {
												camPos = new Vector3(checkPoint, player.transform.position.y + dist.y/2, distFinal-2.5f);
											}
										} else if (LevelBeginning == false && LevelEndCamera == true) {
											if (player.transform.position.x < checkPoint2) {
												camPos = new Vector3(player.transform.position.x, player.transform.position.y + dist.y/2, distFinal-2.5f);
											} else if (player.transform.position.x >= checkPoint2) {
												camPos = new Vector3(checkPoint2, player.transform.position.y + dist.y/2, distFinal-2.5f);
											}
										}
									}
									else if (player.transform.position.y + dist.y/2 >= ceilingY)
									{
										if (LevelBeginning == false && LevelEndCamera == false) {
											camPos = new Vector3(Lightball.transform.position.x, ceilingY, distFinal-2.5f);
										} else if (LevelBeginning == true && LevelEndCamera == false) {
											if (player.transform.position.x > checkPoint) {
												camPos = new Vector3(player.transform.position.x, ceilingY, distFinal-2.5f);
											} else if (player.transform.position.x <= checkPoint) {
												camPos = new Vector3(checkPoint, ceilingY, distFinal-2.5f);
											}
										} else if (LevelBeginning == false && LevelEndCamera == true) {
											if (player.transform.position.x < checkPoint2) {
												camPos = new Vector3(player.transform.position.x, ceilingY, distFinal-2.5f);
											} else if (player.transform.position.x >= checkPoint2) {
												camPos = new Vector3(checkPoint2, ceilingY, distFinal-2.5f);
											}
										}
									}
								}
							}
						}
					}
					else
					{
						// Inside the band with no shadow, the camera tracks the player's height
						// directly.
						if (Shadow == null)
						{
							if (LevelBeginning == false && LevelEndCamera == false) {
								distAway -= zAdjustment;
								camPos = new Vector3(player.transform.position.x, player.transform.position.y, distAway);
							} else if (LevelBeginning == true && LevelEndCamera == false) {
								if (player.transform.position.x > checkPoint) {
									distAway -= zAdjustment;
									camPos = new Vector3(player.transform.position.x, player.transform.position.y, distAway);
								} else if (player.transform.position.x <= checkPoint) {
									distAway -= zAdjustment;
									camPos = new Vector3(checkPoint, player.transform.position.y, distAway);
								}
							} else if (LevelBeginning == false && LevelEndCamera == true) {
								if (player.transform.position.x < checkPoint2) {
									distAway -= zAdjustment;
									camPos = new Vector3(player.transform.position.x, player.transform.position.y, distAway);
								} else if (player.transform.position.x >= checkPoint2) {
									distAway -= zAdjustment;
									camPos = new Vector3(checkPoint2, player.transform.position.y, distAway);
								}
							}
						}
						else if (Shadow != null)
						{
							// Shadow above the player. If the two heights are exactly equal,
							// neither branch sets a target this frame.
							if (Shadow.transform.position.y > player.transform.position.y)
							{
								if (Shadow.transform.position.y > Floor.transform.position.y)
								{
									if (Shadow.transform.position.y < Ceiling.transform.position.y)
									{
										Vector3 dist = player.transform.position - Shadow.transform.position;
										float distFinal = (dist.y*1.2f);
										if (distFinal > distAway - zAdjustment)
										{
											distFinal = distAway - zAdjustment;
										}

										// While the shadow is above floorY, the camera follows the
										// lightball in both axes. At floorY or below, it falls
										// back to the player's x at floorY with the base depth.
										if (Shadow.transform.position.y > floorY)
										{
											if (LevelBeginning == false && LevelEndCamera == false) {
												zScale = 2;
												camPos = new Vector3(Lightball.transform.position.x,  Lightball.transform.position.y, distFinal-zScale);
											} else if (LevelBeginning == true && LevelEndCamera == false) {
												if (player.transform.position.x > checkPoint) {
													zScale = 2;
													camPos = new Vector3(Lightball.transform.position.x,  Lightball.transform.position.y, distFinal-zScale);
												} else if (player.transform.position.x <= checkPoint) {
													zScale = 2;
													camPos = new Vector3(checkPoint, Lightball.transform.position.y, distFinal-zScale);
												}
											}
											else if (LevelBeginning == false && LevelEndCamera == true) {
												if (player.transform.position.x < checkPoint2) {
													zScale = 2;
													camPos = new Vector3(Lightball.transform.position.x,  Lightball.transform.position.y, distFinal-zScale);
												} else if (player.transform.position.x >= checkPoint2) {
													zScale = 2;
													camPos = new Vector3(checkPoint2, Lightball.transform.position.y, distFinal-zScale);
												}
											}
										}
										else if (Shadow.transform.position.y <= floorY)
										{
											if (LevelBeginning == false && LevelEndCamera == false) {
												distAway -= zAdjustment;
												camPos = new Vector3(player.transform.position.x, floorY, distAway);
											} else if (LevelBeginning == true && LevelEndCamera == false) {
												if (player.transform.position.x > checkPoint) {
													distAway -= zAdjustment;
													camPos = new Vector3(player.transform.position.x, floorY, distAway);
												} else if (player.transform.position.x <= checkPoint) {
													distAway -= zAdjustment;
													camPos = new Vector3(checkPoint, floorY, distAway);
												}
											}
											else if (LevelBeginning == false && LevelEndCamera == true) {
												if (player.transform.position.x < checkPoint2) {
													distAway -= zAdjustment;
													camPos = new Vector3(player.transform.position.x, floorY, distAway);
												} else if (player.transform.position.x >= checkPoint2) {
													distAway -= zAdjustment;
													camPos = new Vector3(checkPoint2, floorY, distAway);
												}
											}
										}

									}
								}
							}
							else if (Shadow.transform.position.y < player.transform.position.y)
							{
								if (Shadow.transform.position.y > Floor.transform.position.y)
								{
									if (Shadow.transform.position.y < Ceiling.transform.position.y)
									{
										// Shadow below the player: the halfway height decides
										// between following the lightball's height and holding at
										// floorY.
										Vector3 dist = Shadow.transform.position - new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
										float distFinal = (dist.y*1.2f);
										zScale = 2;
										if (distFinal > distAway - zAdjustment)
										{
											distFinal = distAway - zAdjustment;
										}

										if (player.transform.position.y + dist.y/2 > floorY)
										{
											if (LevelBeginning == false && LevelEndCamera == false) {
												camPos = new Vector3(Lightball.transform.position.x, Lightball.transform.position.y, distFinal-2.5f);
											} else if (LevelBeginning == true && LevelEndCamera == false) {
												if (player.transform.position.x > checkPoint) {
													camPos = new Vector3(Lightball.transform.position.x,  Lightball.transform.position.y, distFinal-2.5f);
												} else if (player.transform.position.x <= checkPoint) {
													camPos = new Vector3(checkPoint, Lightball.transform.position.y, distFinal-2.5f);
												}
											} else if (LevelBeginning == false && LevelEndCamera == true) {
												if (player.transform.position.x < checkPoint2) {
													camPos = new Vector3(Lightball.transform.position.x,  Lightball.transform.position.y, distFinal-2.5f);
												} else if (player.transform.position.x >= checkPoint2) {
													camPos = new Vector3(checkPoint2, Lightball.transform.position.y, distFinal-2.5f);
												}
											}
										}
										else if (player.transform.position.y + dist.y/2 <= floorY)
										{
											if (LevelBeginning == false && LevelEndCamera == false) {
												camPos = new Vector3(player.transform.position.x, floorY, distFinal-2.5f);
											} else if (LevelBeginning == true && LevelEnd == false) {
												if (player.transform.position.x > checkPoint) {
													camPos = new Vector3(Lightball.transform.position.x,  floorY, distFinal-2.5f);
												} else if (player.transform.position.x <= checkPoint) {
													camPos = new Vector3(checkPoint,  floorY, distFinal-2.5f);
												}
											} else if (LevelBeginning == false && LevelEndCamera == true) {
												if (player.transform.position.x < checkPoint2) {
													camPos = new Vector3(Lightball.transform.position.x,  floorY, distFinal-2.5f);
												} else if (player.transform.position.x >= checkPoint2) {
													camPos = new Vector3(checkPoint2, floorY, distFinal-2.5f);
												}
											}
										}
									}
								}
							}
							}
					}

					//Next Node
					if (player.transform.position.x > nextNode.transform.position.x && nextNode.GetComponent<Camera_Node>().LevelEnd == false) {
						// Same handover rules as the standard room, gated on the Lightball found
						// this frame.
						if (Lightball == null)
						{
							ThisActive = false;
							nextNode.GetComponent<Camera_Node>().Activate();
						}
					}

					//Previous Node
					if (player.transform.position.x < _transform.position.x && LevelBeginning == false) {
						if (Lightball == null)
						{
							ThisActive = false;
							previousNode.GetComponent<Camera_Node>().Activate();
						}
					}

					//SNAP
					if (player.GetComponent<MovementWithAnimation>().grounded == true)
						snapped = true;
					else if (player.transform.position.y > Camera.main.transform.position.y + playerYDif || player.transform.position.y < Camera.main.transform.position.y - playerYDif)
						snapped = false;

				}

				//Move the camera towards the spot we want
				if (Camera.main.transform.position != camPos)
				{
					if (VerticalRoom == true)
					{
						// The camera moves while the player is grounded by either check, while a
						// shadow exists, or once snapped has been cleared. Say a player lands with
						// the camera at y = 10, then jumps to 12: snapped stays set and the camera
						// waits. Rising past 13 clears snapped, and the camera follows.
						if (player.GetComponent<CharacterController>().isGrounded == true || snapped == false || Shadow != null || player.GetComponent<MovementWithAnimation>().grounded == true)
						{
							if (Shadow == null)
							{
								if (Camera.main.transform.position.z != camPos.z)
									Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 5 * Time.deltaTime);
								else
									Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 5 * Time.deltaTime);
							}
							else if (Shadow != null)
							{
								if (Camera.main.transform.position.z != camPos.z)
									Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 5 * Time.deltaTime);
								else
									Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 5 * Time.deltaTime);
							}
						}

					}
					else
					{
						if (Camera.main.transform.position.z != camPos.z)
							Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 5 * Time.deltaTime);
						else
							Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 5 * Time.deltaTime);
					}
				}

			}//end of vertical room

			else if (HorizontalRoom == true)
			{
				//Check next node
				if (nextNode != null) {
					
					// The camera stays on the floor–ceiling midpoint; only its x and depth vary.
					GameObject tempShadow = GameObject.FindWithTag("Shadow");
					GameObject lightball = GameObject.FindWithTag("Lightball");

					Vector3 ceilAndFloor = Ceiling.position - Floor.position;
					float lengthOfCeilFloor = ceilAndFloor.y;

					// Base depth from room height, such as -12 for a 10-unit room, pushed back
					// further by zAdjustment below.
					float distAway = (-(lengthOfCeilFloor*1.2f));
					float floorY = Floor.position.y;
					float ceilY = Ceiling.position.y;
					float midPoint = (ceilY-floorY)/2;
					float cameraPosMidpoint = floorY + midPoint;
					distAway -= zAdjustment;

					if (tempShadow != null)
					{
						// If player and shadow share exactly the same x, neither branch below runs
						// and camPos keeps its previous value.
						if (player.transform.position.x > tempShadow.transform.position.x)
						{
							// Horizontal gap between player and shadow, taken in the direction
							// that makes dir.x positive.
							Vector3 dir = player.transform.position - tempShadow.transform.position;
							float hAway = (-(dir.x * .52f) - 1.5f);
							// Gap depth is -(gap × 0.52) - 3 - zAdjustment. With zAdjustment 0, a
							// gap of 20 gives -13.4, beyond the base -12, so the camera uses -13.4
							// - 2.5 = -15.9. A gap of 10 gives -8.2, so the base -12 is kept.
							hAway = hAway - (zAdjustment + 1.5f);

							// The farther of the two depths wins; the extra 2.5 applies only when
							// the gap depth is used.
							if (hAway < distAway)
							{
								hAway = hAway - 2.5f;
								camPos = new Vector3(lightball.transform.position.x, cameraPosMidpoint, hAway);
							}
							else if (hAway >= distAway)
							{
								hAway = hAway - 2.5f;
								camPos = new Vector3(lightball.transform.position.x, cameraPosMidpoint, distAway);
							}
						}
						else if (player.transform.position.x < tempShadow.transform.position.x)
						{
							Vector3 dir = tempShadow.transform.position - player.transform.position;
							float hAway = (-(dir.x * .52f) - 1.5f);
							hAway = hAway - (zAdjustment + 1.5f);
							
							if (hAway < distAway)
							{
								hAway = hAway - 2.5f;
								camPos = new Vector3(lightball.transform.position.x, cameraPosMidpoint, hAway);
							}
							else if (hAway >= distAway)
							{
								hAway = hAway - 2.5f;
								camPos = new Vector3(lightball.transform.position.x, cameraPosMidpoint, distAway);
							}

						}
					}
					else if (tempShadow == null)
					{
						// No shadow: follow the player's x at the base depth.
						camPos = new Vector3 (player.transform.position.x, cameraPosMidpoint, distAway);
					}

					//Node Change
					if (player.transform.position.x > nextNode.transform.position.x && nextNode.GetComponent<Camera_Node>().LevelEnd == false) {
						// Handover rules match the other room types.
						if (lightball == null)
						{
							ThisActive = false;
							nextNode.GetComponent<Camera_Node>().Activate();
						}
					}
					
					if (player.transform.position.x < transform.position.x && LevelBeginning == false) {
						if (lightball == null)
						{
							ThisActive = false;
							previousNode.GetComponent<Camera_Node>().Activate();
						}
					}

					//Move the camera towards the spot we want
					if (Camera.main.transform.position != camPos)
					{
						// Unlike in the standard and vertical rooms, easing here runs only while
						// nextNode is set.
						if (Camera.main.transform.position.z != camPos.x)
							Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 5 * Time.deltaTime);
						else
							Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 5 * Time.deltaTime);
					}

				}

			}//end of horizontal room

		}

	}
}
