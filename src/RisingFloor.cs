using UnityEngine;
/// <summary>
/// Slowly moves the floor up, and triggers the respawn script on the player if the player is standing on it when it touches them.
/// </summary>
public class RisingFloor : Base {
public float RisingSpeed = 0.1f;
private bool Activated;
public float RisingSpeedFastPercentage;
public float RisingSpeedSlowPercentage;
private float currentSpeed;
private float RisingSpeedBase;
private float RisingSpeedFast;
private float RisingSpeedSlow;
private GameObject player;
private bool reset;
private Vector3 startingPos;
	void Start () {
		RisingSpeedBase = RisingSpeed;
		// The slow speed subtracts the slow percentage and the fast speed adds the fast
		// percentage. With RisingSpeed 0.1 and both at 0.5, slow is 0.05 and fast is 0.15.
		RisingSpeedSlow = RisingSpeed - (RisingSpeed * RisingSpeedSlowPercentage);
		RisingSpeedFast = RisingSpeed + (RisingSpeed * RisingSpeedFastPercentage);
		currentSpeed = RisingSpeedBase;
		startingPos = _transform.position;
	}
	
	public void Activate()
	{
		Debug.Log("Activated");
		Activated = true;	
	}

	public void Reset()
	{
		reset = true;
	}
	void Update () {
	if (Activated)
	{
		if (!reset)
		{
			if (player == null)
				player = GameObject.FindWithTag("Player");
			// The gap is measured on Y only, so horizontal distance from the player never changes
			// the speed.
			Vector3 toPlayer = player.transform.position - _transform.position;
		float positionYDiffAbs = Mathf.Abs(toPlayer.y);
				// More than 15 units apart speeds up, under 5 slows down, and between them eases
				// back toward the base speed.
				if (positionYDiffAbs > 15)
				{
					if (currentSpeed < RisingSpeedFast)
					{
						// Speed changes by deltaTime/16 per frame, about 0.06 per second, so at 60
						// fps it takes around 3 seconds to go from 0.05 to 0.15.
						currentSpeed += (Time.deltaTime/16);
					}
 					else if (currentSpeed >= RisingSpeedFast)
					{
						currentSpeed = RisingSpeedFast;
					}
				}
				
				else if (positionYDiffAbs < 5)
				{
					if (currentSpeed > RisingSpeedSlow)
					{
						currentSpeed -= (Time.deltaTime/16);
					}
					else if (currentSpeed <= RisingSpeedSlow)
					{
						currentSpeed = RisingSpeedSlow;
					}
				}
				
				else if (positionYDiffAbs >= 5 && positionYDiffAbs <= 15)
				{
					// The 0.016 band stops the speed from overshooting back and forth around the
					// base value before it snaps to it.
					if (currentSpeed < RisingSpeedBase - 0.016f)
					{
						currentSpeed += (Time.deltaTime/16);
					}
					else if (currentSpeed > RisingSpeedBase + 0.016f)
					{
						currentSpeed -= (Time.deltaTime/16);
					}
					else if (currentSpeed < RisingSpeedBase + 0.016f && currentSpeed > RisingSpeedBase - 0.016f)
					{
						currentSpeed = RisingSpeedBase;
					}
				}
				
				// The speed is the rise per frame at 60 fps; scaled by deltaTime, the rise rate is the
				// same at any frame rate and stops when the game is paused.
				_transform.position = new Vector3(_transform.position.x,  _transform.position.y + currentSpeed * 60f * Time.deltaTime, _transform.position.z);
		}
		
		if (reset)
		{
			Vector3 toStart = startingPos - _transform.position;
			// Lerp with deltaTime only approaches startingPos, so within 0.2 units the floor snaps
			// there. The next branch then clears Activated.
			if (toStart.magnitude < 0.2f)
			{
				_transform.position = startingPos;
				reset = false;
			}
 			
			if (_transform.position != startingPos)
			{
				_transform.position = Vector3.Lerp(_transform.position, startingPos, Time.deltaTime);
			}
			else if (_transform.position == startingPos)
			{
				reset = false;
				Activated = false;
			}
				
		}
			
	}
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player")
		{
			reset = true;
			hit.gameObject.GetComponent<Respawn>().RespawnPlayer();
			hit.gameObject.GetComponent<SpawnLightball>().DestroyThese("Enemy");
		}
	}
}
