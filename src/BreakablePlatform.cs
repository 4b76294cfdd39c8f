/*
 * Breaks a platform after a countdown. Break starts the countdown once. Each unpaused Update then
 * plays the shaking animation and the timer sound with rising pitch. When timeLeft reaches zero it
 * plays the falling animation, turns off the collider and plays one random break sound. Reset
 * makes the platform whole and breakable again, and Paused freezes Update.
 */
using UnityEngine;

public class BreakablePlatform : MonoBehaviour
{
	public GameObject model;
	public AudioClip[] breakSounds;
	public AudioClip timerSound;
	private AudioClip nextClip;
	public AudioSource audioSource;
	private bool triggered;
	private bool breaking;
	private bool broken;
	public float timeTillBreak = 2f;
	private float timeLeft;
	private Color ColorPreset;
	private bool isPaused;
	private bool thisactive = true;

	private void Start()
	{
		ColorPreset = renderer.material.color;
		model.animation["falling horizontal"].speed = 2.75f;
	}

	public void Reset()
	{
		thisactive = true;
		breaking = false;
		broken = false;
		model.animation.CrossFade("reset horizontal");
		collider.enabled = true;
		triggered = false;
	}

	public void Paused(bool paused)
	{
		isPaused = paused;
	}

	public void Break()
	{
		// triggered makes repeat calls do nothing until Reset clears it, so the countdown is not
		// restarted.
		if(!triggered)
		{
			triggered = true;
			breaking = true;
			timeLeft = timeTillBreak;
		}
	}

	private void Update()
	{
		if(!isPaused && thisactive)
		{
			if(!breaking && !broken)
			{
				// Keeps the shaking clip at its start while idle, so it plays from the beginning
				// once breaking begins.
				model.animation["shaking"].time = 0f;
			}
			if(breaking)
			{
				// The pitch rises with the countdown's progress: with timeTillBreak 2 and timeLeft
				// 0.5, a quarter is left and the pitch becomes 1.75. The clamp below keeps it at
				// most 2 once timeLeft goes negative.
				audioSource.pitch = 1f + (1f - timeLeft / timeTillBreak);
				if(audioSource.pitch > 2f)
				{
					audioSource.pitch = 2f;
				}
				model.animation.CrossFade("shaking");
				if(timeLeft > 0f)
				{
					timeLeft -= Time.deltaTime;
					audioSource.clip = timerSound;
					if(!audioSource.isPlaying)
					{
						audioSource.Play();
					}
				}
				// Checked after the decrement, so the broken branch below runs in the same frame
				// the countdown ends.
				if(timeLeft <= 0f)
				{
					breaking = false;
					broken = true;
				}
			}
			if(broken)
			{
				model.animation.CrossFade("falling horizontal");
				collider.enabled = false;
				// Clearing thisactive makes later Updates skip everything, so the break sound
				// plays only once.
				thisactive = false;
				audioSource.pitch = 1f;
				nextClip = breakSounds[UnityEngine.Random.Range(0, breakSounds.Length)];
				audioSource.clip = nextClip;
				audioSource.Play();
			}
		}
	}
}
