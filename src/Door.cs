/*
 * Moves a door either by one of three legacy clips on model or, with no model, by switching its
 * own renderer and collider. Triggered plays the move forward for a normal door and backwards for
 * a Reversed one, and Reset plays the opposite, so the two calls take the door back and forth
 * between its poses. Only the first of OpenToZ, OpenToX and SlideDown that is set picks the clip;
 * with a model and none set, nothing moves.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
	public GameObject model;
	public bool Reversed;
	public bool OpenToZ;
	public bool OpenToX;
	public bool SlideDown;
	public bool play;
	public AudioSource audioSource;
	public AudioClip[] openSounds;
	private AudioClip currentClip;
	private bool once;

	private void Start()
	{
		// Any other name is overwritten, so every object with this script ends up named Door.
		if(name != "Door")
		{
			name = "Door";
		}
		// A Reversed door runs its clip forward at once, so it begins in the pose a normal door
		// reaches when triggered.
		if(Reversed)
		{
			if(OpenToZ)
			{
				model.animation.Play("drop1");
			}
			else if(OpenToX)
			{
				model.animation.Play("drop2");
			}
			else if(SlideDown)
			{
				model.animation.Play("slide");
			}
		}
	}

	public void Triggered()
	{
		// once is never cleared, not even by Reset, so only the first call plays a sound.
		if(!once)
		{
			// The int Range excludes its max: with three clips the index is 0, 1 or 2.
			currentClip = openSounds[UnityEngine.Random.Range(0, openSounds.Length)];
			audioSource.clip = currentClip;
			audioSource.Play();
			if(OpenToZ)
			{
				model.animation["drop1"].time = model.animation["drop1"].length;
			}
			else if(OpenToX)
			{
				model.animation["drop2"].time = model.animation["drop2"].length;
			}
			else if(SlideDown)
			{
				model.animation["slide"].time = model.animation["slide"].length;
			}
			once = true;
		}
		if(!Reversed)
		{
			if(model == null)
			{
				if(renderer != null)
				{
					renderer.enabled = false;
				}
				if(collider != null)
				{
					collider.enabled = false;
				}
			}
			if(model != null)
			{
				if(OpenToZ)
				{
					model.animation["drop1"].speed = 1f;
					model.animation.Play("drop1");
				}
				else if(OpenToX)
				{
					model.animation["drop2"].speed = 1f;
					model.animation.Play("drop2");
				}
				else if(SlideDown)
				{
					model.animation["slide"].speed = 1f;
					model.animation.Play("slide");
				}
			}
		}
		if(Reversed)
		{
			if(model == null)
			{
				if(renderer != null)
				{
					renderer.enabled = true;
				}
				if(collider != null)
				{
					collider.enabled = true;
				}
			}
			if(model != null)
			{
				if(OpenToZ)
				{
					// The clip is put at its end before the speed goes to -1, because a backwards
					// clip starting from time 0 would stop at once.
					model.animation["drop1"].time = model.animation["drop1"].length;
					model.animation["drop1"].speed = -1f;
					model.animation.Play("drop1");
				}
				else if(OpenToX)
				{
					model.animation["drop2"].time = model.animation["drop2"].length;
					model.animation["drop2"].speed = -1f;
					model.animation.Play("drop2");
				}
				else if(SlideDown)
				{
					model.animation["slide"].time = model.animation["slide"].length;
					model.animation["slide"].speed = -1f;
					model.animation.Play("slide");
				}
			}
		}
	}

	/// <summary>
	/// Does the opposite of Triggered: a Reversed door runs forward again (or hides, with no model)
	/// and a normal one runs backwards from its end (or shows again).
	/// </summary>
	public void Reset()
	{
		if(Reversed)
		{
			if(model == null)
			{
				if(renderer != null)
				{
					renderer.enabled = false;
				}
				if(collider != null)
				{
					collider.enabled = false;
				}
			}
			else if(model != null)
			{
				if(OpenToZ)
				{
					model.animation["drop1"].speed = 1f;
					model.animation.Play("drop1");
				}
				else if(OpenToX)
				{
					model.animation["drop2"].speed = 1f;
					model.animation.Play("drop2");
				}
				else if(SlideDown)
				{
					model.animation["slide"].speed = 1f;
					model.animation.Play("slide");
				}
			}
		}
		else if(!Reversed)
		{
			if(model == null)
			{
				if(renderer != null)
				{
					renderer.enabled = true;
				}
				if(collider != null)
				{
					collider.enabled = true;
				}
			}
			else if(model != null)
			{
				if(OpenToZ)
				{
					model.animation["drop1"].time = model.animation["drop1"].length;
					model.animation["drop1"].speed = -1f;
					model.animation.Play("drop1");
				}
				else if(OpenToX)
				{
					model.animation["drop2"].time = model.animation["drop2"].length;
					model.animation["drop2"].speed = -1f;
					model.animation.Play("drop2");
				}
				else if(SlideDown)
				{
					model.animation["slide"].time = model.animation["slide"].length;
					model.animation["slide"].speed = -1f;
					model.animation.Play("slide");
				}
			}
		}
	}
}
