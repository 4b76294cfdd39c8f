/*
 * A pull switch the player uses while inside its trigger volume. OnTriggerEnter and OnTriggerExit
 * set active, and Update reads it each frame to tint part1 and part2 red or white and to show or
 * hide a button callout. A Push while active and not pulled calls TriggerThis on target and, if
 * set, target2, then plays goingdown and a random trigger sound. Reset, or the countdown when
 * HasTimeLimit is on, resets the same targets and plays goingup. While paused, Update does
 * nothing, so the countdown stops too.
 */
using UnityEngine;

//rambehaviour switch, triggers all attached objects via the trigger_from_switch script
public class Switch2 : Base {
	
	public GameObject target; //primary as in which is first to be called.
	public GameObject target2; //primary as in which is the last to be called.
	public bool HasTimeLimit;
	public float TimeLimit;
	public GameObject part1;
	public GameObject part2;
	/// <summary>
	/// Latches the press: Push is read as held, so without this the targets would be triggered
	/// every frame the button is down.
	/// </summary>
	private bool pulled = false;
	private GameObject player;
	private Vector3 toPlayer;
	private float TimeLeft;
	private bool isPaused;
	public AudioSource audioSource;
	public AudioClip[] triggerSounds;
	private AudioClip randomClip;
	private bool active = false;
	private GameObject ButtonCallout;
	private MeshRenderer mr1;
	private MeshRenderer mr2;
	
	void Start () {
		player = GameObject.FindWithTag("Player");
		if(player == null)
			Debug.LogError("Switch.Start() " + name + " could not find player.");
		
		if(HasTimeLimit == true && TimeLimit == 0)
			Debug.LogError("Switch.Start() " + name + " is set as a Time Limit switch but has no time limit set");
		
		mr1 = part1.GetComponent<MeshRenderer>();	
		mr2 = part2.GetComponent<MeshRenderer>();
	}
	
	public void Paused(bool paused){
		isPaused = paused;
	}
	
	public void Reset(){
		// Does nothing on a switch that is not pulled, so targets are not reset twice.
		if(pulled){
			animation.Play("goingup");
			pulled = false;
			target.GetComponent<TriggerFromSwitch>().Reset();
			if(target2 != null){
				target2.GetComponent<TriggerFromSwitch>().Reset();
			}
		}
	}
	
	void Update () {
		if(!isPaused){
			toPlayer = transform.position - player.transform.position;
			if(active == true){
				mr1.material.color = ChangeColor(mr1.material.color, new Color(1, 0, 0, 1), 1);
				mr2.material.color = ChangeColor(mr2.material.color, new Color(1, 0, 0, 1), 1);
				// Spawned with alpha 0; the branch below then passes a full-alpha target to
				// ChangeColor while unpulled.
				if(this.ButtonCallout == null){ //SUPER IMPORTANT YOU NEED THE READ SPAWN BALL SCRIPT
				   this.ButtonCallout = Instantiate(Resources.Load("B Callout2"), transform.position, transform.rotation) as GameObject;
				   this.ButtonCallout.GetComponent <ButtonCallout> ().target = _transform;
				   GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
				   Color change = gt.color;
				   change.a = 0;
				   gt.color = change;
				}
				if(this.ButtonCallout != null){
					if(pulled == false){
					   GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
					   gt.color = ChangeColor(gt.color, new Color(1, 1, 1, 1), 2.5f);
					}else if(pulled == true){
					   GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
					   gt.color = ChangeColor(gt.color, new Color(1, 1, 1, 0), 2.5f);
					}

				}
				if(Input.GetButton("Push")){
					if(pulled == false){
						pulled = true;
						if(HasTimeLimit == true){
							TimeLeft = TimeLimit;
						}
						target.GetComponent<TriggerFromSwitch>().TriggerThis();
						if(target2 != null){
							target2.GetComponent<TriggerFromSwitch>().TriggerThis();
						}
						animation.Play("goingdown");
						// Integer Random.Range excludes the upper bound, so any clip can be
						// picked; triggerSounds needs at least one entry.
						randomClip = triggerSounds[Random.Range(0, triggerSounds.Length)];
						audioSource.clip = randomClip;
						audioSource.Play();
					}
				}
			}else if(active == false){
				mr1.material.color = ChangeColor(mr1.material.color, new Color(1, 1, 1, 1), 2.5f);
				mr2.material.color = ChangeColor(mr2.material.color, new Color(1, 1, 1, 1), 2.5f);
				if(this.ButtonCallout != null){
					GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
					gt.color = ChangeColor(gt.color, new Color(1, 1, 1, 0), 2.5f);
					// Once fully transparent the callout is destroyed, and the next entry spawns a
					// new one.
					if(gt.color.a <= 0){
						Destroy(this.ButtonCallout);
					}
				}
			}
			if(HasTimeLimit == true){
				if(TimeLeft > 0){
					TimeLeft -= Time.deltaTime;
				}else if(TimeLeft <= 0){
					if(pulled == true){
						pulled = false;
						target.GetComponent<TriggerFromSwitch>().Reset();
						if(target2 != null){
							target2.GetComponent<TriggerFromSwitch>().Reset();
						}
						animation.Play("goingup");
					}
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider hit) { //change color logic
		if(hit.gameObject.tag == "Player") {
			active = true;
		}
	}
	
	void OnTriggerExit(Collider hit) { //change back logic
		if(hit.gameObject.tag == "Player") {
			active = false;
		}
	}
}
