using UnityEngine;

/// <summary>
/// Reacts to the player entering its trigger but does nothing yet.
/// </summary>
public class FallingRamp : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider hit) {
		if (hit.gameObject.tag == "Player") {
			
		}
	}
}
