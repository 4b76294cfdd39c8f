/*
 * Rune trigger that only records the player's first entry, switching SpawnLightball on or off, and
 * leaves the rest to Update. On each activated frame, Update destroys attachedLighting, destroys
 * the rune if affectedObject is null, and otherwise fires affectedObject's TriggerThis, at once or
 * after timeLimit seconds, then hides the rune and clears activated.
 */
using UnityEngine;

public class LightActivationNode2 : Base {

	private GameObject player;
	private GameObject rune;
	
	public bool turnOn;
	
	public bool rotating;
	public float rotationSpeed;
	
	public GameObject affectedObject;
	
	public bool hasTimeLimit;
	public float timeLimit;
	private float timeLeft;
	
	public GameObject attachedLighting;
	
	private bool activated;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player");
		rune = GameObject.FindWithTag("Rune");
	}
	
	void OnTriggerEnter( Collider hit ){
		if(!activated && hit.gameObject.tag == "Player"){
			if(turnOn){
					//Feed the information to the player
				player.GetComponent<SpawnLightball>().enabled = true;
				Debug.Log("Night Light ability active!");
				activated = true;
				if(hasTimeLimit == true)
				{
					timeLeft = timeLimit;
				}
			
			}
			
			if(!turnOn && !activated){
				player.GetComponent<SpawnLightball>().enabled = false;
				Debug.Log("Night Light ability deactivated!");
				activated = true;
				if(hasTimeLimit == true)
				{
					timeLeft = timeLimit;
				}
			}
			
		}
	}
	
	void Update()
	{
		if(rotating)
		{
			transform.Rotate(Time.deltaTime * rotationSpeed, Time.deltaTime * rotationSpeed, Time.deltaTime * rotationSpeed); 
		}
		
		if(activated)
		{
			//Remove the glowing ring around the destroyed rune
		
			if(attachedLighting != null)
			{
				Destroy(attachedLighting);
			}
		
		
			if(affectedObject == null)
			{
				Destroy(gameObject);
			}
		
			if(affectedObject != null)
			{
				if(hasTimeLimit)
				{
						
						// Counts down one frame at a time and fires on the frame after timeLeft
						// reaches 0 or below.
						if(timeLeft > 0f)
						{
							timeLeft -= Time.deltaTime;
						}
						else if(timeLeft <= 0f)
						{
							affectedObject.GetComponent<TriggerFromSwitch>().TriggerThis();
							
							gameObject.renderer.enabled = false;
							gameObject.collider.enabled = false;
							// Clearing activated stops this block; the disabled collider keeps the
							// player from entering again.
							activated = false;
							
						}
				}
				else if(!hasTimeLimit)
				{
					affectedObject.GetComponent<TriggerFromSwitch>().TriggerThis();
							
					gameObject.renderer.enabled = false;
					gameObject.collider.enabled = false;
					activated = false;
				}
				
			}
		}
	}	
	
}
