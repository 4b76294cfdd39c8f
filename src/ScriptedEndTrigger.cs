using UnityEngine;

public class ScriptedEndTrigger : MonoBehaviour {
	
	void Start () {
		renderer.enabled = false; //hides the trigger object in the scene.
	}
	
	void OnTriggerEnter (Collider other) { //if player enters, firstly check if it's the player, then stop the lightball
		// Only objects tagged Shadow end it. The flag is set on the SpawnLightball of the
		// Player-tagged object.
		if(other.gameObject.tag == "Shadow"){
			GameObject player = GameObject.FindWithTag("Player");
			SpawnLightball lightballScript = player.GetComponent<SpawnLightball>(); //firstly get the spawn lightball script from the player
			lightballScript.endScriptedOnThis = true; //and set it to stop the lightball from the player.
		}
	}
}
