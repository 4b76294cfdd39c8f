using UnityEngine;
/// <summary>
/// This is the GameObject that the player and cows respawns at. When the player touches it, it sends all of the cows
/// to the node, and it has a second particle system that turns on when an inactive node is touched, and makes it
/// active (and the player will later respawn there.)
/// </summary>
public class Respawn_Node : MonoBehaviour {
public GameObject OutsideParticles;
public GameObject InsideParticles;
public GameObject Light;
public bool LevelBeginning;
GameObject player;
bool thisActive;
PickupHandler pickupHandler;
public AudioSource activateSound;

void Start () {
InsideParticles.active = false;
OutsideParticles.active = true;
Light.active = false;
player = GameObject.FindWithTag("Player");

if (player == null)
{
Debug.LogError("Respawn_Node.Start() " + name + " could not find player.");
renderer.material.color = Color.red;
enabled = false;
return;
}
// The node is moved onto the player's Z plane so the player's trigger can reach it.
transform.position = new Vector3(transform.position.x, transform.position.y, player.transform.position.z);
renderer.enabled = false;
// Ten one-second simulation steps start the particles at their steady state.
for (int i = 0; i < 10; i++)
	{
	OutsideParticles.GetComponent<ParticleEmitter>().Simulate(1f);
	}
pickupHandler = player.GetComponent<PickupHandler>();
}
void Update () {
// A level-start node activates itself once.
if (LevelBeginning && !thisActive)
	{
	Activate();
	}
if (thisActive)
	{
	transform.Rotate(0, 0.35f, 0);
	}
}
void Activate()
{
// Pickups are consolidated on every touch, even on a node that is already active.
pickupHandler.ConsolodatePickups();
if (thisActive == false)
	{
	OutsideParticles.active = false;
	InsideParticles.active = true;
	for (int i = 0; i < 10; i++)
		{
		InsideParticles.GetComponent<ParticleEmitter>().Simulate(1f);
		}
	if (player != null)
		{
		player.GetComponent<Respawn>().SetSpawnPosition(transform.position);
		}
	Light.active = true;
	thisActive = true;
	activateSound.Play();
	}
}

void OnTriggerEnter(Collider hit)
{
	if (hit.gameObject.tag == "Player")
	Activate();
}
}
