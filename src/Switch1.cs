using UnityEngine;

//original switch, worked for testing but came about issues when trying to trigger multiple objects,
//originally used RamBehaviour but removed as it isnt effective for multiple targets.

public class Switch1 : MonoBehaviour {
	
	public GameObject target;
	private bool pulled = false;
	private GameObject player;
	private Vector3 toPlayer;
	public bool HasTimeLimit;
	public float TimeLimit;
	private float TimeLeft;
	
	
	void Start () {
		player = GameObject.FindWithTag("Player");
		if(player == null)
			Debug.LogError("Switch.Start() " + name + " could not find player.");
		
		if(HasTimeLimit == true && TimeLimit == 0)
			Debug.LogError("Switch.Start() " + name + " is set as a Time Limit switch but has no time limit set");
	}
	
	void Update () {
		toPlayer = transform.position - player.transform.position;
		// This needs the player within 1.25 with Push held. pulled latches, so holding the button
		// fires only once.
		if(toPlayer.magnitude < 1.25f && Input.GetButton("Push")){
			if(pulled == false){
				Debug.Log("Pushed");
				pulled = true;
				if(HasTimeLimit == true){
					TimeLeft = TimeLimit;
				}
				target.GetComponent<TriggerFromSwitch>().TriggerThis();
				animation.Play("goingdown");
			}
		}
		// The timer counts down from TimeLimit, so 5 resets the target about 5 s after the push.
		// Without a time limit the switch stays down for good.
		if(HasTimeLimit == true){
			if(TimeLeft > 0){
				TimeLeft -= Time.deltaTime;
			}else if(TimeLeft <= 0){
				if(pulled == true){
					pulled = false;
					target.GetComponent<TriggerFromSwitch>().Reset();
					animation.Play("goingup");
				}
			}
		}
	}
}
