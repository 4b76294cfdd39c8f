/*
 * Runs a timed respawn. RespawnPlayer hides the character, the scarf and the optional spotlight
 * and sets a flag. Update then spawns a teleport ball, floats it up, flies it to the spawn point
 * and restores the player when it arrives. The spawn point starts at this object's position in
 * Start and can be replaced with SetSpawnPosition. Start must run before RespawnPlayer, because it
 * fetches the renderers and sibling scripts used there.
 */
using UnityEngine;

public class Respawn : MonoBehaviour {
	public GameObject TeleportBall;
	public GameObject Character;
	public GameObject Scarf;
	public GameObject SpotLight;

	private Vector3 spawnPoint;
	private GameObject instantiatedTeleport;
	private bool respawning = false;
	private float hoverElapsed = 0;
	public float HoverTime;

	private float destroyCountDown = 0;

	private SkinnedMeshRenderer smr;
	private SkinnedMeshRenderer scarfsmr;

	private SpawnLightball lightballScript;
	private Respawn respawn;
	private MovementWithAnimation movement;

	private Transform teleport;
	// Use this for initialization
	void Start () {
		smr = Character.GetComponent<SkinnedMeshRenderer> ();
		scarfsmr = Scarf.GetComponent<SkinnedMeshRenderer> ();

		spawnPoint = transform.position;
		lightballScript = GetComponent<SpawnLightball> ();
		respawn = GetComponent<Respawn>();
		movement = GetComponent<MovementWithAnimation>();

	}
	// Update is called once per frame
	void Update () {

		if(respawning == true){
			// The ball is created one unit above wherever the player is when respawning begins,
			// and the hover timer restarts with it.
			if(instantiatedTeleport == null){
				hoverElapsed = 0;
				instantiatedTeleport = (GameObject)Instantiate(Resources.Load("TeleportBall2"), new Vector3(transform.position.x, transform.position.y+1, transform.position.z), transform.rotation);
				teleport = instantiatedTeleport.transform;
			}

			if(instantiatedTeleport != null){
				// The player is reset to the spawn point every frame while the ball travels.
				transform.position = spawnPoint;

				if(teleport.position.x > transform.position.x){
					movement.setDir(true);
				} else if(teleport.position.x < transform.position.x){
					movement.setDir(false);
				}
				// This is measured before the ball moves this frame, so the arrival test below
				// uses last frame's ball position.
				Vector3 directionToBall = spawnPoint - teleport.position;
				Vector3 finalheight = new Vector3(teleport.position.x, teleport.position.y + 1.5f, teleport.position.z);

				if(hoverElapsed < HoverTime){
					// Lerping toward a point 1.5 above the ball's own position moves it 1.5 ×
					// deltaTime each frame, so it rises at 1.5 units per second for HoverTime
					// seconds.
					teleport.position = Vector3.Lerp (teleport.position, finalheight, Time.deltaTime);	
					hoverElapsed+= Time.deltaTime;
				} else if(hoverElapsed >=HoverTime){
					// With a factor of deltaTime × 6, at 60 fps the ball covers a tenth of its
					// remaining distance per frame, so it slows as it nears.
					teleport.position = Vector3.Lerp (teleport.position, spawnPoint, Time.deltaTime*6);	
				}

				if(teleport.position == spawnPoint || directionToBall.magnitude < 1){
					movement.Respawned();
					lightballScript.respawning = false;
					lightballScript.endScriptedOnThis = false;

					destroyCountDown = 0.25f;

					if(SpotLight != null){
						SpotLight.light.enabled = true;
					}

					smr.enabled = true;
					scarfsmr.enabled = true;

					respawning = false;
				}
			}
		}

	
		// This runs after respawning ends, and 0.25 seconds after arrival it destroys the ball.
		// The reference then reads as null, which lets the next respawn create a fresh ball.
		if(instantiatedTeleport!=null && destroyCountDown > 0){
			destroyCountDown-= Time.deltaTime;
			if(destroyCountDown<=0){
				Destroy (instantiatedTeleport);
			}
		}
	}


	public void RespawnPlayer(){
		movement.Respawn();
		lightballScript.respawning = true;

		if(SpotLight != null){
			SpotLight.light.enabled = false;
		}

		scarfsmr.enabled = false;
		smr.enabled = false;

		respawning = true;
	}

	// Added for setting spawn positions within room class
	public void SetSpawnPosition(Vector3 roomSpawn) {
		spawnPoint = roomSpawn;
	}
}
