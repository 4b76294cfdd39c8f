/*
 * Rune trigger that, on the player's first entry, turns the player's SpawnLightball on (turnOn) or
 * off, then fires TriggerThis on affectedObject's TriggerFromSwitch and hides itself. Without a
 * time limit all of this happens in OnTriggerEnter; with one, entry starts a countdown of
 * timeLimit seconds that Update finishes. With no affectedObject the rune destroys itself instead.
 */
using UnityEngine;

public class LightActivationNode : Base {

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
		if(_renderer != null)
		{
			_renderer.enabled = false;
		}
	}
	
	void OnTriggerEnter( Collider hit ){
		if(!activated)
		{
			// Turning on also destroys the object named rune2.
			if( hit.gameObject.tag == "Player" && turnOn){
				GameObject go = GameObject.Find ("rune2");
				Destroy(go);
					//Feed the information to the player
				player.GetComponent<SpawnLightball>().enabled = true;
				Debug.Log("Night Light ability active!");
				activated = true;
				if(hasTimeLimit == true)
				{
					timeLeft = timeLimit;
				}
			
			}
			
			// Runs only when turnOn is false, since the branch above sets activated.
			if(!turnOn && !activated && hit.gameObject.tag == "Player"){
				player.GetComponent<SpawnLightball>().enabled = false;
				Debug.Log("Night Light ability deactivated!");
				activated = true;
				if(hasTimeLimit == true)
				{
					timeLeft = timeLimit;
				}
			}
		
		
		
			if(activated)
			{
				if(affectedObject != null)
				{
					if(hasTimeLimit)
					{
					
						// The entry starts the countdown; Update carries it on each frame.
						if(timeLeft > 0f)
						{
							// Entry takes one frame off the count; a timeLimit of 0 fires at once,
							// because timeLeft is then not above 0.
							timeLeft -= Time.deltaTime;
						}
						else if(timeLeft <= 0f)
						{
							affectedObject.GetComponent<TriggerFromSwitch>().TriggerThis();
							
							gameObject.renderer.enabled = false;
							gameObject.collider.enabled = false;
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
				
				//Remove the glowing ring around the destroyed rune
			
				if(attachedLighting != null)
				{
					// The lighting is removed on entry whether or not the trigger fires yet.
					Destroy(attachedLighting);
				}
			
			
				if(affectedObject == null)
				{
					Destroy(gameObject);
				}
			}//End activated
		}//End if(!activated)
	}
	
	void Update()
	{
		if(rotating)
		{
			// Spins by rotationSpeed degrees per second on all three axes.
			transform.Rotate(Time.deltaTime * rotationSpeed, Time.deltaTime * rotationSpeed, Time.deltaTime * rotationSpeed); 
		}
		
		// While activated, a timed rune counts down, then fires affectedObject once and hides itself.
		if(activated && hasTimeLimit && affectedObject != null)
		{
			timeLeft -= Time.deltaTime;
			if(timeLeft <= 0f)
			{
				affectedObject.GetComponent<TriggerFromSwitch>().TriggerThis();
				gameObject.renderer.enabled = false;
				gameObject.collider.enabled = false;
				activated = false;
			}
		}
	}

}
