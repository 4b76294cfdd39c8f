/*
 * Runs the particle emitter ahead by one second per count of time at start, then emits only while
 * the player is within 35 units.
 */
using UnityEngine;

public class SpeedUpParticles : MonoBehaviour {
public int time;
GameObject player;
Transform _transform;
	// Use this for initialization
	void Start () {
	player = GameObject.FindWithTag("Player");
	_transform = transform;
	for (int i = 0; i < time; i++)
		{
		particleEmitter.Simulate(1f);
		}
	}
	void Update () 
	{
	Vector3 distance = _transform.position - player.transform.position;
	
	if (distance.magnitude > 35f)
	particleEmitter.enabled = false;
	else if (distance.magnitude <= 35f)
	particleEmitter.enabled = true;
	}
}
