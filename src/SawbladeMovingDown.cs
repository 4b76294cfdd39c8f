using UnityEngine;
/// <summary>
/// A sawblade that SawTrigger sends down, up to distance below where it started. Like the level's
/// other hazards, touching the player respawns them. Game_Controller's Reset puts it back.
/// </summary>
public class SawbladeMovingDown : Base {
public float speed = 5f;
public float distance = 10f;
Vector3 startingPos;
bool triggered;
GameObject player;
	void Start () 
	{
		startingPos = _transform.position;
		player = GameObject.FindWithTag("Player");
	}
	
	void Update () 
	{
		if (triggered)
		{
			float y = _transform.position.y - speed * Time.deltaTime;
			if (y < startingPos.y - distance)
				y = startingPos.y - distance;
			_transform.position = new Vector3(_transform.position.x, y, _transform.position.z);
		}
	}
	
	public void Trigger()
	{
		triggered = true;
	}
	
	public void Reset()
	{
		triggered = false;
		_transform.position = startingPos;
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player")
		{
			player.GetComponent<Respawn>().RespawnPlayer();
			player.GetComponent<SpawnLightball>().DestroyThese("Enemy");
		}
	}
}
