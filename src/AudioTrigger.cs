/*
 * When the player first enters, this plays its own audio, optionally fading it in from zero, and
 * sets up fades on up to three other audio sources. Entry only sets starting volumes and flags,
 * and Update applies the fades every frame after that. Once the trigger in
 * nextTriggerToDestroyLast has fired and all three of its sources reach their end volume, this
 * object destroys itself.
 */
using UnityEngine;
/// <summary>
/// Basically just a big pile of spaghetti. Triggers different ambient audio sources and stuff.
/// </summary>
public class AudioTrigger : MonoBehaviour {
/// <summary>
/// Hides the inherited enabled property. It records that this trigger has fired, and other triggers
/// read it through this field.
/// </summary>
bool enabled;
GameObject player;
public GameObject nextTriggerToDestroyLast;
public bool rampIntoPlay;
public bool rampUp;
public bool rampDown;
public AudioSource targetAudioSource1;
public AudioSource targetAudioSource2;
public AudioSource targetAudioSource3;
	void Start ()
	{
		player = GameObject.FindWithTag("Player");
		renderer.enabled = false;
	}
	public void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player" && enabled == false)
		{
		if (rampIntoPlay)
			{
		audio.volume = 0;
		audio.Play();
			}
		
		if (!rampIntoPlay)
			{
		audio.Play();
			}
		
		if (targetAudioSource1 != null)
			{
			// If both flags are set, rampUp wins because it clears rampDown before the next check.
			if (rampUp)
				{
				targetAudioSource1.volume = 0.1f;
				rampDown = false;
				}
				if (rampDown)
				{
				rampUp = false;
				}
		
			}
			
		if (targetAudioSource2 != null)
			{
			if (rampUp)
				{
					targetAudioSource2.volume = 0.1f;
					// Only the second source is restarted here.
					targetAudioSource2.Play();
					rampDown = false;
				}
			if (rampDown)
				{
					rampUp = false;
				}
			}
		
			if (targetAudioSource3 != null)
			{
			if (rampUp)
				{
				targetAudioSource3.volume = 0.1f;
				rampDown = false;
				}
				if (rampDown)
				{
				rampUp = false;
				}
		
			}
		enabled = true;
		// Disabling the collider stops the entry code from running again.
		gameObject.collider.enabled = false;
		
		Debug.Log("Audio Trigger enabled");
		}
	}
	void Update ()
	{
		if (enabled)
		{
		if (rampIntoPlay)
			{
			// Volumes change by 0.2 per second, so a fade from 0.1 to 1 takes 4.5 seconds.
			audio.volume += (Time.deltaTime/5);
			}
			
		if (targetAudioSource1 != null)
			{
			if (rampUp)
				{
				targetAudioSource1.volume += (Time.deltaTime/5);
				}
			if (rampDown)
				{
				targetAudioSource1.volume -= (Time.deltaTime/5);
				}
			}
		
		if (targetAudioSource2 != null)
			{
			if (rampUp)
				{
				targetAudioSource2.volume += (Time.deltaTime/5);
				}
			if (rampDown)
				{
				targetAudioSource2.volume -= (Time.deltaTime/5);
				}
			}
		
		if (targetAudioSource3 != null)
			{
			if (rampUp)
				{
				targetAudioSource3.volume += (Time.deltaTime/5);
				}
			if (rampDown)
				{
				targetAudioSource3.volume -= (Time.deltaTime/5);
				}
			}
		//destroy the previous audio trigger when the new audio trigger hits their target volumes
		if (nextTriggerToDestroyLast != null && nextTriggerToDestroyLast.GetComponent<AudioTrigger>().enabled == true)
			{
				AudioTrigger script = nextTriggerToDestroyLast.GetComponent<AudioTrigger>();
				// AudioSource keeps volume between 0 and 1, so these checks pass once that
				// trigger's fades are finished.
				if (script.rampUp == true && nextTriggerToDestroyLast.GetComponent<AudioTrigger>().targetAudioSource1.volume >= 1.0f && nextTriggerToDestroyLast.GetComponent<AudioTrigger>().targetAudioSource2.volume >= 1.0f && nextTriggerToDestroyLast.GetComponent<AudioTrigger>().targetAudioSource3.volume >= 1.0f)
					{
						Destroy(gameObject);
					}
				if (script.rampDown == true && nextTriggerToDestroyLast.GetComponent<AudioTrigger>().targetAudioSource1.volume <= 0.0f && nextTriggerToDestroyLast.GetComponent<AudioTrigger>().targetAudioSource2.volume <= 0.0f && nextTriggerToDestroyLast.GetComponent<AudioTrigger>().targetAudioSource3.volume <= 0.0f)
					{
						Destroy(gameObject);
					}
			}
		}
	}
}
