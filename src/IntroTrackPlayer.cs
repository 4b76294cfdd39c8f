/*
 * Drags this object down to one unit above the Player-tagged object whenever the player is lower
 * than that, never up; only frames that move it spend TimeToFollow.
 */
using UnityEngine;

public class IntroTrackPlayer : MonoBehaviour {
	
	public float TimeToFollow;
	
	GameObject player;
	float timeLeft;
	bool follow;

	void Start()
	{
		player = GameObject.FindWithTag("Player");
		timeLeft = TimeToFollow;
	}

	// Update is called once per frame
	void Update () {
		if(follow == false)
		{
			if(player.transform.position.y + 1f < transform.position.y && timeLeft > 0f)
			{
				transform.position = new Vector3(transform.position.x, player.transform.position.y + 1f, transform.position.z);
				timeLeft -= Time.deltaTime;
			}
		}
	}
}
