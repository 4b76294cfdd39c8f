using UnityEngine;
/// <summary>
/// Really simple script but is a clever way to refer to an audiosource. The sound wont play on the audiosource until
/// the player collides with this. An assortment of sound manipulation is the reason behind this.
/// </summary>
public class CharacterFall : MonoBehaviour {
  GameObject player;
  public AudioSource audioSource;
  bool triggered;

  void Start()
	{
	player = GameObject.FindWithTag("Player");
	renderer.enabled = false;
	}

  void OnTriggerEnter(Collider hit)
	{
	if (hit.gameObject.tag == "Player")
		{
		audioSource.Play();
		triggered = true;
		}
	}
  void Update () 
	{
	if (triggered == true)
		{
			// Volume falls by 1 per second, so the sound fades out in about 1 s.
			audioSource.volume -= Time.deltaTime;
		}
	// This relies on AudioSource clamping volume at 0. After that the volume is restored to 1 for
	// the next play.
	if (audioSource.volume == 0)
		{
			audioSource.Stop();
			triggered = false;
			audioSource.volume = 1;
		}
	}
}
