/*
 * Each frame, while D is held and the audio source is idle, plays a randomly chosen walk clip.
 */
using UnityEngine;

public class AudioHandler : MonoBehaviour {
	
	public AudioClip[] walk;
	public AudioClip[] run;
	public AudioClip[] jump;
	public AudioClip[] land;
	public AudioClip[] pushOrPull;
	public AudioClip[] falling;
	public AudioClip[] respawn;

	void Start () {
	}

	public void PlayWalk() //plays a random walk sound
	{
		if(audio.isPlaying) return;
		if(Input.GetKey(KeyCode.D))
		{
			// The integer Random.Range excludes its upper bound, so the index stays within walk.
			AudioClip clip = walk[Random.Range(0, walk.Length)];
			audio.clip = clip;
			audio.Play();
		}
	}

	void Update()
	{
		PlayWalk();
	}
}
