using UnityEngine;
/// <summary>
/// Triggers the downward moving sawblade. This script is set up this way so that it can also kill the sawblade if the
/// player is touching it during a respawn.
/// </summary>
public class SawTrigger : MonoBehaviour {
public GameObject triggerThis;
GameObject player;
SpawnLightball lightballScript;
MovementWithAnimation movement;
  void Start()
	{
		player = GameObject.FindWithTag("Player");
		lightballScript = player.GetComponent<SpawnLightball>();
		movement = player.GetComponent<MovementWithAnimation>();
	}
  void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player" || hit.gameObject.tag == "Teleport")
		{
			// This fires unless both flags say respawning. A sawblade is only held back when both
			// player scripts agree a respawn is under way.
			if (lightballScript.respawning == false || movement.respawn == false)
			{
			// Both the player and a Teleport-tagged object can set off the blade.
			triggerThis.GetComponent<SawbladeMovingDown>().Trigger();
			}
		}
	}
}
