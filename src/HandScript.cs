using UnityEngine;
/// <summary>
/// A hand set off from a switch (through TriggerFromSwitch on an object named "Hand"). It plays the
/// idle clip the game's hands use.
/// </summary>
public class HandScript : MonoBehaviour {
	public void Triggered()
	{
		animation.Play("idle");
	}
}
