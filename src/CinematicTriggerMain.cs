using UnityEngine;
/// <summary>
/// This was created for a specific cinematic in the game. This script is responsible for keeping track of what triggers
/// have been triggered, and making sure that triggers that weren't triggered intentially aren't working, and then causing
/// the hand to animate and make a door open. Stuff like this!
/// </summary>
public class CinematicTriggerMain : Base {
public GameObject triggerThis;
bool lightballTriggered;
bool playerTriggered;
public GameObject hand;
public GameObject handRenderer;
GameObject player;
GameObject lightball;
MovementWithAnimation movement;
SpawnLightball lightballScript;
GameObject instantiatedExplode;
bool fadeIn;
bool fadeOut;
SkinnedMeshRenderer smr;
public AudioSource audioSource;

 void Start()
	{
	player = GameObject.FindWithTag("Player");
	movement = player.GetComponent<MovementWithAnimation>();
	lightballScript = player.GetComponent<SpawnLightball>();
	
	smr = handRenderer.GetComponent<SkinnedMeshRenderer>();
	hand.animation.Stop();
	smr.material.color = new Color(0, 0, 0, 0);
	_renderer.enabled = false;
	}
 void Update()
	{
	if (lightballTriggered && playerTriggered)
		{
		// The child triggers are destroyed when both triggers fire. Later frames skip this block,
		// so the player is frozen only once.
		if (transform.childCount != 0)
		{foreach (Transform child in transform)
			{
				fadeIn = true;
				if (lightball == null)
				{
				lightball = GameObject.FindWithTag("Lightball");
				player.animation.CrossFade("idle");
				movement.enabled = false;
				lightballScript.enabled = false;
				}
				Destroy(child.gameObject);
			}
		}
		
		if (fadeIn)
			{
			smr.material.color = ChangeColor(smr.material.color, new Color(0, 0, 0, 1), 3.5f);
			// The hand's animation starts only once the fade-in reaches full alpha exactly.
			if (smr.material.color.a == 1)
				{
					fadeIn = false;
					hand.animation.Play("idle");
					if (audioSource.isPlaying == false)
					{
					audioSource.Play();
					}
				}
			}	
			
		if (fadeOut)
			{
			smr.material.color = ChangeColor(smr.material.color, new Color(0, 0, 0, 0), 1);
			if (smr.material.color.a == 0)
				{
					// Only movement is turned back on. lightballScript stays disabled.
					movement.enabled = true;
					Destroy(hand);
					Destroy(gameObject);
				}
			}		
		// At 1.15 s into the hand's idle animation, the shadow explodes, the lightball is removed
		// and the linked switch fires.
		if (hand.animation["idle"].time >= 1.15)
			{
				GameObject shadow = GameObject.FindWithTag("Shadow");
				instantiatedExplode = (GameObject)Instantiate(Resources.Load("Exploding Resized"), shadow.transform.position, shadow.transform.rotation);
				Destroy(shadow);
				Destroy(lightball);
				fadeOut = true;
				hand.animation.Stop();
				triggerThis.GetComponent<TriggerFromSwitch>().TriggerThis();
			}
		}
	}
	public void TriggerLightball()
	{
		lightballTriggered = true;
	}
	public void TriggerPlayer()
	{
		playerTriggered = true;
	}
}
