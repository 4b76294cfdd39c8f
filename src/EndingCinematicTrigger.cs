/*
 * Plays the closing cut-scene once the player enters this trigger. The first entry stops the
 * player's own movement and lightball scripts, copies its move speed and saves progress through
 * Game_Controller. From then on, each Update walks the player right with its CharacterController
 * and the "run" animation. When a short ray finds a solid collider ahead, the player switches to
 * "pushing" and a 1.25 s fade starts, ending in the "Outro" scene. OnGUI draws letterbox bars and
 * the fade overlay for as long as the sequence runs.
 */
using UnityEngine;

public class EndingCinematicTrigger : MonoBehaviour {
	public Texture block;

	private GameObject player;
	private bool triggered = false;
	private float moveSpeed;
	private CharacterController ctrl;
	private Vector3 move;
	private Transform _transform;
	private float fadeElapsed;
	private float fadeTime = 1.25f;
	private bool fade;
	
	void Update() {
		if (triggered) {
			// The ray starts one unit above the player's position and reaches 0.75 units to the
			// right. Trigger colliders do not stop the walk; only a solid hit does.
			Ray ray = new Ray(new Vector3(_transform.position.x, _transform.position.y + 1, _transform.position.z), Vector3.right);
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit, 0.75f)) {
				if (!hit.collider.isTrigger) {
					fade = true;
					player.animation.CrossFade("pushing");
				}
				else {
					player.animation.CrossFade("run");
					ctrl.Move(move * moveSpeed * Time.deltaTime);
				}
			}
			else {
				player.animation.CrossFade("run");
				ctrl.Move(move * moveSpeed * Time.deltaTime);
			}
		}
		
		if (fade) {
			fadeElapsed += Time.deltaTime;
			
			if (fadeElapsed >= fadeTime) {
				Application.LoadLevel("Outro");
			}
		}
	}
	
	void OnTriggerEnter(Collider hit) {
		if (hit.gameObject.tag == "Player" && !triggered) {
			move = Vector3.right;
			
			player = hit.gameObject;
			_transform = player.transform;
			ctrl = player.GetComponent<CharacterController>();
			moveSpeed = player.GetComponent<MovementWithAnimation>().moveSpeed;
			player.GetComponent<MovementWithAnimation>().enabled = false;
			player.GetComponent<SpawnLightball>().enabled = false;
			triggered = true;
			
			GameObject.FindWithTag("GameController").GetComponent<Game_Controller>().Save();
		}
	}
	
	void OnGUI() {
		if (triggered) {
			GUI.color = Color.white;
			Rect topRect = new Rect(0, 0, Screen.width, Screen.height / 6);
			// A negative height makes this rect grow upward from the bottom edge, so it covers the
			// lowest sixth of the screen.
			Rect bottomRect = new Rect(0, Screen.height, Screen.width, -(Screen.height / 6));
			GUI.DrawTexture(topRect, block, ScaleMode.StretchToFill, true, 0);
			GUI.DrawTexture(bottomRect, block, ScaleMode.StretchToFill, true, 0);
			
			// Alpha rises linearly from 0 to 1 over fadeTime; for example, 0.625 s into the fade
			// gives 0.5.
			GUI.color = new Color(1, 1, 1, 0.0f + (fadeElapsed / fadeTime));
			GUI.DrawTexture(new Rect(0, 0, 20000, 20000), block, ScaleMode.StretchToFill, true, 0);
		}
	}
}
