/*
 * Opens and closes a two-part gate by playing each part's "open" clip forward when the player
 * enters and backward when they leave. Update keeps animTime at the top part's current clip time,
 * clamped to the clip length. Both directions start from that time, so a half-open gate reverses
 * from where it stands instead of jumping.
 */
using UnityEngine;

public class Gate_Open : MonoBehaviour {
	private bool open = false;
	private bool close = false;
	public GameObject top;
	public GameObject bottom;
	public float animTime;
	public AudioSource gateSound;
	
	int startPitch = 1;
	
	// Update is called once per frame
	void Update () {
		
		animTime = top.animation["open"].time;
		
		if (animTime > top.animation["open"].length) {
			animTime = top.animation["open"].length;
		}
		
		else if (animTime < 0.0f) {
			animTime = 0.0f;
		}
	}
	
	void OnTriggerEnter(Collider hit) {
		if (hit.gameObject.tag == "Player") {
			top.animation["open"].time = animTime;
			top.animation["open"].speed = 1.0f;
			top.animation.CrossFade ("open");
			
			bottom.animation["open"].time = animTime;
			bottom.animation["open"].speed = 1.0f;
			bottom.animation.CrossFade ("open");
			
			gateSound.pitch = startPitch;
			gateSound.Play();
		}
	}
	
	void OnTriggerExit(Collider hit) {
		if (hit.gameObject.tag == "Player") {
			top.animation["open"].time = animTime;
			top.animation["open"].speed = -1.0f;
			top.animation.Play ("open");
			
		    bottom.animation["open"].time = animTime;
			bottom.animation["open"].speed = -1.0f;
			bottom.animation.Play ("open");
			
			// On each exit the pitch drops by one frame's deltaTime, and only the next entry
			// restores it to startPitch.
			gateSound.pitch -= Time.deltaTime * startPitch;
			gateSound.Play();
		}
	}
}
