using UnityEngine;
/// <summary>
/// The Cow Class (it has the highest likeability score out of all the classes in this entire damn game)
/// Is responsible for determining whether or not a piece of cow is on screen, and if it is it fades the piece in
/// and out over time, and lerps the color in between two colors. When a Cow is collected, left behind, or actively
/// collected, it handles a bunch of if statements involving lerps that control where the cow ends up.
/// </summary>
public class Pickup : Base {
public float fadeTime = 1.5f;
public GameObject model;
public GameObject smr;
GameObject player;
GameObject instantiatedTeleport;
Color color;
Vector3 location = Vector3.zero;
bool thisactive = true;
bool colorUp = true;
float holdtime;
bool moveUp = true;
float moveTotal;
bool collected;
PickupHandler pickupHandler;
CheckVisibility checkVisibility;
Transform modelTransform;
Vector3 startingSize = Vector3.zero;
Vector3 target = new Vector3(0.65f, 0.65f, 0.65f);
bool LerpThis;
	/// <summary>
	/// This is set up for a cow. It keeps a home location, a pulse between white and black, a bob,
	/// and a return to home via a teleport particle when moved away.
	/// </summary>
	void Start () 
	{
		// A location set earlier through SetLocation is kept. Only the zero default is replaced by
		// the spawn position.
		if (location == Vector3.zero)
			location = transform.position;
		
		player = GameObject.FindWithTag("Player");
		if (player == null)
		{
		Debug.LogError("Pickup.Start() " + name + " could not find Player.");
		enabled = false;
		}
		
		pickupHandler = player.GetComponent<PickupHandler>();
		// A random starting yaw keeps neighbouring cows from spinning in step.
		transform.Rotate(0, Random.value * 180, 0);
		checkVisibility = smr.GetComponent<CheckVisibility>();
		modelTransform = model.transform;
	}
	void Update () 
	{
	//if the cow has not been collected by the lightball
	if (!collected){
	//if the cow is on camera, start making this shit work
	if (smr != null && checkVisibility.Visible && thisactive == true)
	{
		//if the cow has been spawned, gradually increase its size until it's visible
		if (transform.localScale.x < target.x)
		{
		changeSize("grow");
		}
		
		//spin the pickup
		transform.Rotate(0, -0.75f * Time.timeScale, 0);
		
		//if we're fading the pickup in, fade the pickup in, and if its not being faded in it should be being faded out
		if (colorUp)
		{
		smr.renderer.material.color = ChangeColor(smr.renderer.material.color, new Color(1, 1, 1, 1), fadeTime);
		
		// An exact colour match is needed, so the hold timer only starts once ChangeColor reaches
		// the target exactly.
		if (smr.renderer.material.color == new Color(1,1,1,1))
		{
			// The cow holds 0.5 s at white and 0.25 s at black before turning back.
			if (holdtime >= 0.5f)
			{
			holdtime = 0;
			colorUp = false;
			} else if (holdtime < 0.5f)
			{
			holdtime += Time.deltaTime;
			}
		}
		}
		else if (!colorUp)
		{
		smr.renderer.material.color = ChangeColor(smr.renderer.material.color, new Color(0, 0, 0, 1), fadeTime);
		if (smr.renderer.material.color == new Color(0, 0, 0, 1))
		{
			if (holdtime >= 0.25f)
			{
			holdtime = 0;
			colorUp = true;
			} else if (holdtime < 0.25f)
			{
			holdtime += Time.deltaTime;
			}
		}
		}
		
		//check the distance between the cow and the lightball to see if it is within a distance that it should be moved to the lightball
		Vector3 distanceFromPlayer = new Vector3(player.transform.position.x, player.transform.position.y + 1, player.transform.position.z) - transform.position;
		if (distanceFromPlayer.magnitude <= 4.0f && player.GetComponent<SpawnLightball>().isteleporting)
		{
			collected = true;
		}
		//bobbing in the air
		if (moveUp)
		{
			// The step grows by 0.0001 per frame until it reaches ±0.0075, so the offset speeds up
			// and slows down across a cycle of about 150 frames each way.
			moveTotal += 0.0001f;
			modelTransform.position = new Vector3(modelTransform.position.x, modelTransform.position.y + moveTotal * Time.timeScale,  modelTransform.position.z);
			if (moveTotal >= 0.0075f)
			{
				moveUp = false;
			}
		}
		else if (moveUp == false)
		{
			moveTotal -= 0.0001f;
			modelTransform.position = new Vector3(modelTransform.position.x, modelTransform.position.y + moveTotal * Time.timeScale,  modelTransform.position.z);
			if (moveTotal < -0.0075f)
			{
				moveUp = true;
			}
		}
	}
		//if this cow is not in 0, 0, 0 (it has been changed from its default t osomething else), it's not activeand also not spawning
		if (location != Vector3.zero && transform.position != location && LerpThis == false)
		{
		//if it was null/nonexistent before it should disappear while it's not there
		smr.renderer.enabled = false;
		collider.enabled = false;
		if (instantiatedTeleport == null)
		{
       		instantiatedTeleport = ActorFactory("Teleport", _transform.position, _transform.rotation);
		}
       		transform.position = location;
		}
		
		//if there is an instance of the teleporting particle
		if (instantiatedTeleport != null)
		{
		Vector3 distanceFromNodeParticle = instantiatedTeleport.transform.position - location;
		instantiatedTeleport.transform.position = Vector3.Lerp(instantiatedTeleport.transform.position, location, Time.deltaTime*10);
		// The distance is taken before this frame's lerp, so the check lags one frame behind.
		if (distanceFromNodeParticle.magnitude < 0.2f)
		{
			Destroy(instantiatedTeleport);
			smr.renderer.enabled = true;
			collider.enabled = true;
			thisactive = true;
		}
		}
	}
	//if the player is not teleporting
	else if (collected && player.GetComponent<SpawnLightball>().isteleporting == false)
	{
			//lerp it towards the player and its original y position
		transform.position = Vector3.Lerp(new Vector3(transform.position.x, transform.position.y + moveTotal, transform.position.z), new Vector3(player.transform.position.x, player.transform.position.y + 1, player.transform.position.z), Time.deltaTime * 4.5f);
		smr.renderer.enabled = false;
		
		//instantiate 'teleporting' particle, set its position to the position of the cow
		if (instantiatedTeleport == null)
		{
       		instantiatedTeleport = ActorFactory("Teleport", _transform.position, _transform.rotation);
		}
		else if (instantiatedTeleport != null)
		{
			instantiatedTeleport.transform.position = transform.position;
		}
	}
}
	
	void OnTriggerEnter (Collider hit)
	{
		if (thisactive)
		{
		if (!player.GetComponent<SpawnLightball>().isteleporting && hit.gameObject.tag == "Player")
		{
			// The home location is handed back before the object is destroyed, so the handler can
			// respawn it there.
			pickupHandler.AddPickupLocation(location);
			Destroy(gameObject);
		}
		if (instantiatedTeleport != null)
		{
			Destroy(instantiatedTeleport);
		}
		}
	}
	
	public void SetLocation(Vector3 newLocation)
	{
		// The 0.1 scale makes Update's grow branch run. thisactive stays false until the teleport
		// particle arrives.
		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		location = newLocation;
		thisactive = false;
		collected = false;
	}
	
	public void NotCollected()
	{
		collected = false;
	}
	
	public void changeSize(string dir)
	{
	if (dir == "grow")
	{
	// Each axis grows 3 units per second and is clamped to 0.65. From 0.1 that takes about 0.18 s.
	if (transform.localScale != target)
	{
	Vector3 current = transform.localScale;
	if (current.x < target.x)
	{
	current.x = Mathf.Min(current.x + Time.deltaTime * 3.0f, target.x);
	}
	else if (current.x >= target.x)
	{
	current.x = target.x;
	}
	
	if (current.y < target.y)
	{
	current.y = Mathf.Min(current.y + Time.deltaTime * 3.0f, target.y);
	}
	else if (current.x >= target.y)
	{
	current.y = target.y;
	}
	
	if (current.z < target.z)
	{
	current.z = Mathf.Min(current.z + Time.deltaTime * 3.0f, target.z);
	}
	else if (current.z >= target.z)
	{
	current.z = target.z;
	}
	transform.localScale = current;
	}
	}
	else if (dir == "shrink")
	{
	if (transform.localScale != target)
	{
	Vector3 current = transform.localScale;

	if (current.x > target.x)
	{
	current.x -= Time.deltaTime * 50;
	}
	else if (current.x <= target.x)
	{
	current.x = target.x;
	}
	
	if (current.y > target.y)
	{
	current.y -= Time.deltaTime * 50;
	}
	else if (current.x <= target.y)
	{
	current.y = 0.1f;
	}
	
	if (current.z > target.z)
	{
	current.z -= Time.deltaTime * 50;
	}
	else if (current.z >= target.z)
	{
	current.z = target.z;
	}
	transform.localScale = current;
	}
	}

}

}
