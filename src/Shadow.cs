/*
 * Drives a moving shadow figure. Each unpaused frame it compares its position with the previous
 * frame's and turns toward its travel direction, or toward the player when it is still. It also
 * sets one of six public state flags that ShadowAnimation reads to pick a clip. The blocked flag
 * tints the two renderer materials through ChangeColor. Paused freezes the tint, the rotation and
 * the flags.
 */
using UnityEngine;

public class Shadow : Base {
	public GameObject fbx;
	// Animation states of the shadow
	public bool idle;
	public bool up;
	public bool diagonalup;
	public bool horizontal;
	public bool diagonaldown;
	public bool down;

	public GameObject Character;

	private Vector3 newLocation;
	private Vector3 lastLocation;

	private GameObject player; 

	private Quaternion targetRotation;

	private bool isPaused = false;

	//puzzle vars
	public bool blocked;
	private SkinnedMeshRenderer smr;

	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag ("Player");
		smr = Character.GetComponent<SkinnedMeshRenderer>();
	}

	public void Paused (bool paused) {
		isPaused = paused;
	}

	// Update is called once per frame
	void Update () {

		if(!isPaused){
			if(blocked)
			{
				// Blocked tints both materials toward (5,5,5,1) and unblocked toward (1,1,1,1),
				// each passed to ChangeColor with rate 25, so the renderer needs at least two
				// materials.
				smr.materials[0].color = ChangeColor(smr.materials[0].color, new Color(5,5,5,1), 25);
				smr.materials[1].color = ChangeColor(smr.materials[1].color, new Color(5,5,5,1), 25);
			}
			else if(!blocked)
			{
				smr.materials[0].color = ChangeColor(smr.materials[0].color, new Color(1,1,1,1), 25);
				smr.materials[1].color = ChangeColor(smr.materials[1].color, new Color(1,1,1,1), 25);
			}
			// After this shift the two fields hold consecutive frames' positions, and on the first
			// frame lastLocation is the zero vector.
			lastLocation = newLocation;
			newLocation = transform.position;

			
			// right
			if(newLocation.x > lastLocation.x){
				// Adding and then subtracting transform.position leaves a direction of +x, so the
				// shadow turns to face right, covering deltaTime × 6 of the remaining turn per
				// frame.
				targetRotation = Quaternion.LookRotation(transform.position+(Vector3.right*100) - transform.position);
				transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 6);
				
			}
			
			//left
			else if(newLocation.x < lastLocation.x){
				targetRotation = Quaternion.LookRotation(transform.position+(-Vector3.right*100) - transform.position);
				transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 6);
				
			}
			
			// up and down
			else if(newLocation.y > lastLocation.y || newLocation.y < lastLocation.y){
				targetRotation = Quaternion.LookRotation(transform.position+(-Vector3.forward*100) - transform.position);
				transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 6);
				
			}
			
			
			//set to player if standing still
			else if(newLocation == lastLocation){
				// The shadow faces the player only when the player is more than one unit away
				// along x. It uses its own height and depth, so it turns only about y. Otherwise
				// it faces -z; both cases use half the turning rate.
				if(player.transform.position.x < transform.position.x - 1 || player.transform.position.x > transform.position.x + 1){
					targetRotation = Quaternion.LookRotation(new Vector3(player.transform.position.x, transform.position.y, transform.position.z)- transform.position);
					transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 3);
				} else {
					targetRotation = Quaternion.LookRotation(transform.position+(-Vector3.forward*100) - transform.position);
					transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 3);
				}
			}
			
			if(lastLocation != newLocation)
			{
				
				// This points along the shadow's travel, so upward movement gives a positive dotUp.
				Vector3 target = newLocation - lastLocation;
				target.Normalize();
				
				// Dot product will give us a 1 if the second vector is in front, -1 if it is behind, between 1 and -1 for side.
				float dotUp = Vector3.Dot(target, Vector3.up);
				
				// For a normalized travel direction, dotUp is the cosine of its angle from up:
				// straight right gives 0 (horizontal), a 45° climb gives about 0.71 (diagonalup),
				// and straight down gives -1 (down).
				if(dotUp <= 1 && dotUp > 0.75f)
				{
					idle = false;
					up = true;
					diagonalup = false;
					horizontal = false;
					diagonaldown = false;
					down = false;
				}
				else if(dotUp <= 0.75f && dotUp > 0.25f)
				{
					idle = false;
					up = false;
					diagonalup = true;
					horizontal = false;
					diagonaldown = false;
					down = false;
				}
				else if(dotUp <= 0.25f && dotUp > -0.25f)
				{
					idle = false;
					up = false;
					diagonalup = false;
					horizontal = true;
					diagonaldown = false;
					down = false;
				}
				else if(dotUp <= 0.25 && dotUp > -0.75)
				{
					idle = false;
					up = false;
					diagonalup = false;
					horizontal = false;
					diagonaldown = true;
					down = false;
				}
				else if(dotUp <= -0.75 &&  dotUp >= -1)
				{
					idle = false;
					up = false;
					diagonalup = false;
					horizontal = false;
					diagonaldown = false;
					down = true;
				}
			}
			
			else {
				// No movement since the last frame means idle.
				idle = true;
				up = false;
				diagonalup = false;
				horizontal = false;
				diagonaldown = false;
				down = false;
			}
		}
	}
}
