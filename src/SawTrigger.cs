using UnityEngine;
/// <summary>
/// Triggers the downward moving sawblade. This script is set up this way so that it can also kill the sawblade if the
/// player is touching it during a respawn.
/// </summary>
public class SawTrigger : MonoBehaviour {
public GameObject triggerThis;
GameObject player;
SpawnLightball script;
MovementWithAnimation script2;
  void Start()
	{
		player = GameObject.FindWithTag("Player");
		script = player.GetComponent<SpawnLightball>();
		script2 = player.GetComponent<MovementWithAnimation>();
	}
  void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player" || hit.gameObject.tag == "Teleport")
		{
			// This fires unless both flags say respawning. A sawblade is only held back when both
			// player scripts agree a respawn is under way.
			if (script.respawning == false || script2.respawn == false)
			{
			// Both the player and a Teleport-tagged object can set off the blade.
			triggerThis.GetComponent<SawbladeMovingDown>().Trigger();
			}
		}
	}
}
