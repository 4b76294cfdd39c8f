using System;
using UnityEngine;

public class AirGeyser : Base
{
	public ParticleEmitter steam;
	public float MaxHeight = 2f;
	public float riseSpeed = 2f;
	public GameObject withSMR;
	private GameObject instantiatedLight;
	private GameObject player;
	private Vector3 toPlayer;
	private Color colorPreset;
	private GameObject instantiatedCubeParticles;
	private Renderer smr;
	private GameObject ButtonCallout;
	public AudioSource audioSource;
	private bool playingSound;

	private void Start()
	{
		player = GameObject.FindWithTag("Player");
		if(player == null)
		{
			Debug.LogError("AirGeyser.Start() " + name + " could not find Player");
			enabled = false;
		}
		smr = withSMR.GetComponent<Renderer>();
		if(renderer)
		{
			colorPreset = smr.material.color;
		}
	}

	public void setLightball(GameObject lightball)
	{
		instantiatedLight = lightball;
	}

	private void Update()
	{
		// Offset from player to geyser; its length drives the 1.25 unit interaction radius below.
		// At exactly 1.25 neither branch runs and nothing changes that frame.
		toPlayer = transform.position - player.transform.position;
		if(instantiatedLight != null)
		{
			// Longer particle energy while an orb is held makes the plume visibly taller; it drops
			// back to 1 when the orb is gone and the player leaves.
			steam.minEnergy = 3f;
			steam.maxEnergy = 3f;
			// playingSound prevents the loop sound from being retriggered after it finishes while
			// the orb is still held.
			if(audioSource.isPlaying == false && playingSound == false)
			{
				audioSource.Play();
				playingSound = true;
			}
			if(instantiatedCubeParticles == null)
			{
				instantiatedCubeParticles = (GameObject)Instantiate(Resources.Load("CubeSteamParticle"), transform.position, new Quaternion(0f, 0f, 0f, 0f));
			}
			Vector3 vector = instantiatedLight.transform.position - transform.position;
			// The orb rises at riseSpeed units per second until it is MaxHeight away from the
			// vent, then only keeps spinning.
			if(vector.magnitude < MaxHeight)
			{
				instantiatedLight.transform.position = new Vector3(instantiatedLight.transform.position.x, instantiatedLight.transform.position.y + Time.deltaTime * riseSpeed, instantiatedLight.transform.position.z);
				// The steam particle cube trails half a unit below the orb.
				instantiatedCubeParticles.transform.position = new Vector3(instantiatedLight.transform.position.x, instantiatedLight.transform.position.y - 0.5f, instantiatedLight.transform.position.z);
			}
			instantiatedLight.transform.Rotate(RandomFloat(0f, 1f), RandomFloat(0f, 1f), RandomFloat(0f, 1f));
		}
		if(toPlayer.magnitude < 1.25f)
		{
			if(instantiatedLight == null)
			{
				// Near the geyser with no orb, the player's SpawnLightball is put into scripted
				// mode and pointed at this object.
				player.GetComponent<SpawnLightball>().scriptedLightball = true;
				player.GetComponent<SpawnLightball>().SetFromScripted(base.gameObject, "geyser");
			}
			if(this.ButtonCallout == null)
			{
				// The B prompt is created fully transparent and faded in through ChangeColor, so
				// it never pops in.
				this.ButtonCallout = (GameObject)(UnityEngine.Object)Instantiate(Resources.Load("B Callout2"), base.transform.position, base.transform.rotation);
				this.ButtonCallout.GetComponent<ButtonCallout>().target = _transform;
				GUITexture component = this.ButtonCallout.GetComponent<GUITexture>();
				Color color = component.color;
				color.a = 0f;
				component.color = color;
			}
			if(this.ButtonCallout != null)
			{
				if(instantiatedLight == null)
				{
					GUITexture component2 = this.ButtonCallout.GetComponent<GUITexture>();
					component2.color = base.ChangeColor(component2.color, new Color(1f, 1f, 1f, 1f), 1f);
				}
				if(instantiatedLight != null)
				{
					GUITexture component3 = this.ButtonCallout.GetComponent<GUITexture>();
					component3.color = base.ChangeColor(component3.color, new Color(1f, 1f, 1f, 0f), 1f);
				}
			}
			if(renderer)
			{
				// Tints the withSMR renderer toward red at 2 units per second per channel;
				// overshoot past 0 or 1 is left to the Color setter.
				Color color2 = smr.material.color;
				if(color2.b > 0f)
				{
					color2.b -= Time.deltaTime * 2f;
				}
				if(color2.g > 0f)
				{
					color2.g -= Time.deltaTime * 2f;
				}
				if(color2.r < 1f)
				{
					color2.r += Time.deltaTime * 2f;
				}
				smr.material.color = color2;
			}
		}
		else if(toPlayer.magnitude > 1.25f)
		{
			if(this.ButtonCallout != null)
			{
				GUITexture component4 = this.ButtonCallout.GetComponent<GUITexture>();
				component4.color = base.ChangeColor(component4.color, new Color(1f, 1f, 1f, 0f), 1f);
				// The prompt is destroyed only after its fade-out reaches zero alpha, so leaving
				// the radius still shows the fade.
				if(component4.color.a <= 0f)
				{
					UnityEngine.Object.Destroy(this.ButtonCallout);
				}
			}
			if(instantiatedLight == null)
			{
				audioSource.Stop();
				playingSound = false;
				steam.minEnergy = 1f;
				steam.maxEnergy = 1f;
				if(instantiatedCubeParticles != null)
				{
					UnityEngine.Object.Destroy(instantiatedCubeParticles);
				}
				if(renderer)
				{
					Color color3 = smr.material.color;
					// Each channel steps back toward the preset by 2 per second and may overshoot
					// by up to one step, so it can flicker around the stored colour instead of
					// landing on it.
					if(color3.b > colorPreset.b)
					{
						color3.b -= Time.deltaTime * 2f;
					}
					else if(color3.b < colorPreset.b)
					{
						color3.b += Time.deltaTime * 2f;
					}
					if(color3.g > colorPreset.g)
					{
						color3.g -= Time.deltaTime * 2f;
					}
					else if(color3.g < colorPreset.g)
					{
						color3.g += Time.deltaTime * 2f;
					}
					if(color3.r > colorPreset.r)
					{
						color3.r -= Time.deltaTime * 2f;
					}
					else if(color3.r < colorPreset.r)
					{
						color3.r += Time.deltaTime * 2f;
					}
					smr.material.color = color3;
				}
			}
		}
	}
}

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
		ColorPreset = base.renderer.material.color;
		model.animation["falling horizontal"].speed = 2.75f;
	}

	/// <summary>
	/// Restores the platform to its intact, solid state and lets Break arm it again.
	/// </summary>
	public void Reset()
	{
		thisactive = true;
		breaking = false;
		broken = false;
		model.animation.CrossFade("reset horizontal");
		base.collider.enabled = true;
		triggered = false;
	}

	public void Paused(bool paused)
	{
		isPaused = paused;
	}

	public void Break()
	{
		// triggered makes Break idempotent: repeated calls while breaking or after collapse do not
		// restart the timer. Only Reset clears it.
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
				// While idle the shaking clip is held at its start, so a later CrossFade into it
				// always begins from frame zero.
				model.animation["shaking"].time = 0f;
			}
			if(breaking)
			{
				// Progress through the countdown: with timeTillBreak 2 and timeLeft 0.5, num is
				// 0.25 and the pitch becomes 1.75. The clamp below keeps it at most 2 once
				// timeLeft goes negative.
				float num = timeLeft / timeTillBreak;
				float num2 = 1f - num;
				audioSource.pitch = 1f + num2;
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
				if(timeLeft <= 0f)
				{
					breaking = false;
					broken = true;
				}
			}
			// Runs on the same frame breaking ends, because the check follows the countdown.
			// Clearing thisactive here makes the collapse, collider switch-off and break sound
			// happen exactly once until Reset.
			if(broken)
			{
				model.animation.CrossFade("falling horizontal");
				base.collider.enabled = false;
				thisactive = false;
				audioSource.pitch = 1f;
				// breakSounds must hold at least one clip; Random.Range with an int upper bound
				// excludes it, so any index is valid, but an empty array throws.
				nextClip = breakSounds[UnityEngine.Random.Range(0, breakSounds.Length)];
				audioSource.clip = nextClip;
				audioSource.Play();
			}
		}
	}
}

public class Bucket : Base
{
	public GameObject withRenderer;
	public Transform MaxHeight;
	public Transform MinHeight;
	private GameObject instantiatedLight;
	public bool UpThenDown;
	public bool DownThenUp;
	private GameObject player;
	private Vector3 toPlayer;
	private Color colorPreset;
	private Vector3 startingPos;
	public bool ThisActive = true;
	private bool resetNow;
	private GameObject teleportBall;
	private GameObject instantiatedTeleport;
	private bool GoingUp;
	private float Speed;
	private float MaxSpeed = 2f;
	private bool isPaused;
	private GameObject ButtonCallout;
	public AudioSource audioSource1;
	public AudioSource audioSource2;
	private LineRenderer line;

	private void Start()
	{
		player = GameObject.FindWithTag("Player");
		if(player == null)
		{
			Debug.LogError("Minecart.Start() " + name + " could not find Player");
			enabled = false;
		}
		if(renderer)
		{
			colorPreset = renderer.material.color;
		}
		startingPos = transform.position;
		// Start assumes a Player exists; when it is missing the component is disabled after
		// logging, but this line still runs first.
		teleportBall = player.GetComponent<SpawnLightball>().TeleportBall;
		// Both flags together are only logged; UpThenDown then takes precedence in Start and in
		// Update.
		if(UpThenDown && DownThenUp)
		{
			Debug.LogError("Bucket.Start() " + name + " has two movement types selected.");
		}
		if(UpThenDown)
		{
			GoingUp = true;
		}
		else if(DownThenUp)
		{
			GoingUp = false;
		}
		line = GetComponent<LineRenderer>();
	}

	public void Paused(bool paused)
	{
		isPaused = paused;
	}

	public void Reset()
	{
		resetNow = true;
		player.GetComponent<SpawnLightball>().scriptedLightball = false;
		ThisActive = true;
	}

	public void setLightball(GameObject lightball)
	{
		instantiatedLight = lightball;
	}

	private void Update()
	{
		// The rope is redrawn every frame, even while paused, from one unit above the bucket up to
		// MaxHeight's height.
		line.SetPosition(0, new Vector3(_transform.position.x, _transform.position.y + 1f, _transform.position.z));
		line.SetPosition(1, new Vector3(_transform.position.x, MaxHeight.position.y, _transform.position.z));
		if(!isPaused)
		{
			if(!resetNow)
			{
				toPlayer = transform.position - player.transform.position;
				if(instantiatedLight != null)
				{
					instantiatedLight.transform.position = new Vector3(_transform.position.x, _transform.position.y + 1f, _transform.position.z);
					if(!UpThenDown && !DownThenUp)
					{
						// Target is one unit below MaxHeight because the carried light sits one
						// unit above the bucket, so the light stops level with MaxHeight.
						Vector3 vector = transform.position - new Vector3(_transform.position.x, ((Component)MaxHeight).transform.position.y - 1f, _transform.position.z);
						if(transform.position.y < ((Component)MaxHeight).transform.position.y - 1f)
						{
							// Speed ramps by a fixed 0.015 per frame rather than per second: it
							// accelerates toward MaxSpeed while more than 2 units away and brakes
							// to no less than about 0.25 inside that range, so the bucket always
							// keeps creeping until it reaches the target.
							if(vector.magnitude > 2f)
							{
								if(Speed < MaxSpeed)
								{
									Speed += 0.015f;
								}
							}
							else if(vector.magnitude <= 2f && Speed > 0.25f)
							{
								Speed -= 0.015f;
							}
							((Component)MaxHeight).transform.Rotate(0f, -1f * Speed, 0f);
							_transform.position = new Vector3(_transform.position.x, _transform.position.y + Time.deltaTime * Speed, _transform.position.z);
							if(!audioSource1.isPlaying && !audioSource2.isPlaying)
							{
								audioSource1.Play();
								audioSource2.Play();
							}
						}
						else
						{
							audioSource1.Stop();
							audioSource2.Stop();
							// Signals SpawnLightball that the scripted ride on this object has
							// finished; ThisActive false stops the prompt and re-grab logic below.
							player.GetComponent<SpawnLightball>().endScriptedOnThis = true;
							ThisActive = false;
						}
					}
					else if(UpThenDown)
					{
						if(GoingUp)
						{
							Vector3 vector2 = _transform.position - new Vector3(_transform.position.x, ((Component)MaxHeight).transform.position.y - 1f, _transform.position.z);
							if(transform.position.y < ((Component)MaxHeight).transform.position.y - 1f)
							{
								if(vector2.magnitude > 2f)
								{
									if(Speed < MaxSpeed)
									{
										Speed += 0.015f;
									}
								}
								else if(vector2.magnitude <= 2f && Speed > 0.25f)
								{
									Speed -= 0.015f;
								}
								((Component)MaxHeight).transform.Rotate(0f, -1f * Speed, 0f);
								_transform.position = new Vector3(_transform.position.x, _transform.position.y + Time.deltaTime * Speed, _transform.position.z);
							}
							else if(transform.position.y >= ((Component)MaxHeight).transform.position.y - 1f)
							{
								GoingUp = false;
							}
						}
						else if(!GoingUp)
						{
							Vector3 vector3 = _transform.position - new Vector3(_transform.position.x, ((Component)MinHeight).transform.position.y + 1f, _transform.position.z);
							if(_transform.position.y > ((Component)MinHeight).transform.position.y + 1f)
							{
								if(vector3.magnitude > 2f)
								{
									if(Speed < MaxSpeed)
									{
										Speed += 0.015f;
									}
								}
								else if(vector3.magnitude <= 2f && Speed > 0.25f)
								{
									Speed -= 0.015f;
								}
								((Component)MaxHeight).transform.Rotate(0f, 1f * Speed, 0f);
								_transform.position = new Vector3(_transform.position.x, _transform.position.y - Time.deltaTime * Speed, _transform.position.z);
							}
							else if(_transform.position.y <= ((Component)MinHeight).transform.position.y + 1f)
							{
								player.GetComponent<SpawnLightball>().endScriptedOnThis = true;
								ThisActive = false;
							}
						}
					}
					else if(DownThenUp)
					{
						if(GoingUp)
						{
							// DownThenUp disables the collider for the whole climb.
							collider.enabled = false;
							Vector3 vector4 = _transform.position - new Vector3(_transform.position.x, ((Component)MaxHeight).transform.position.y - 1f, _transform.position.z);
							if(_transform.position.y < ((Component)MaxHeight).transform.position.y - 1f)
							{
								if(vector4.magnitude > 2f)
								{
									if(Speed < MaxSpeed)
									{
										Speed += 0.015f;
									}
								}
								else if(vector4.magnitude <= 2f && Speed > 0.25f)
								{
									Speed -= 0.015f;
								}
								_transform.position = new Vector3(_transform.position.x, _transform.position.y + Time.deltaTime * Speed, _transform.position.z);
							}
							else if(_transform.position.y >= ((Component)MaxHeight).transform.position.y - 1f)
							{
								player.GetComponent<SpawnLightball>().endScriptedOnThis = true;
								ThisActive = false;
							}
						}
						else if(!GoingUp)
						{
							Vector3 vector5 = _transform.position - new Vector3(_transform.position.x, ((Component)MinHeight).transform.position.y + 1f, _transform.position.z);
							if(_transform.position.y > ((Component)MinHeight).transform.position.y + 1f)
							{
								if(vector5.magnitude > 2f)
								{
									if(Speed < MaxSpeed)
									{
										Speed += 0.015f;
									}
								}
								else if(vector5.magnitude <= 2f && Speed > 0.25f)
								{
									Speed -= 0.015f;
								}
								_transform.position = new Vector3(_transform.position.x, _transform.position.y - Time.deltaTime * Speed, _transform.position.z);
							}
							else if(_transform.position.y <= ((Component)MinHeight).transform.position.y + 1f)
							{
								GoingUp = true;
								collider.enabled = false;
							}
						}
					}
				}
				else
				{
					audioSource1.Stop();
					audioSource2.Stop();
				}
				// Once a ride has ended the bucket ignores the player until Reset sets ThisActive
				// again.
				if(ThisActive)
				{
					if(toPlayer.magnitude < 2f)
					{
						if(this.ButtonCallout == null)
						{
							this.ButtonCallout = (GameObject)(UnityEngine.Object)Instantiate(Resources.Load("B Callout2"), base.transform.position, base.transform.rotation);
							this.ButtonCallout.GetComponent<ButtonCallout>().target = _transform;
							GUITexture component = this.ButtonCallout.GetComponent<GUITexture>();
							Color color = component.color;
							color.a = 0f;
							component.color = color;
						}
						if(this.ButtonCallout != null)
						{
							if(instantiatedLight == null)
							{
								GUITexture component2 = this.ButtonCallout.GetComponent<GUITexture>();
								component2.color = base.ChangeColor(component2.color, new Color(1f, 1f, 1f, 1f), 1f);
							}
							if(instantiatedLight != null)
							{
								GUITexture component3 = this.ButtonCallout.GetComponent<GUITexture>();
								component3.color = base.ChangeColor(component3.color, new Color(1f, 1f, 1f, 0f), 1f);
							}
						}
						if(instantiatedLight == null)
						{
							player.GetComponent<SpawnLightball>().scriptedLightball = true;
							player.GetComponent<SpawnLightball>().SetFromScripted(base.gameObject, "bucket");
						}
						if(renderer)
						{
							Color color2 = renderer.material.color;
							if(color2.b > 0f)
							{
								color2.b -= Time.deltaTime * 2f;
							}
							if(color2.g > 0f)
							{
								color2.g -= Time.deltaTime * 2f;
							}
							if(color2.r < 1f)
							{
								color2.r += Time.deltaTime * 2f;
							}
							renderer.material.color = color2;
						}
					}
					else if(toPlayer.magnitude > 2f)
					{
						if(this.ButtonCallout != null)
						{
							GUITexture component4 = this.ButtonCallout.GetComponent<GUITexture>();
							component4.color = base.ChangeColor(component4.color, new Color(1f, 1f, 1f, 0f), 1f);
							if(component4.color.a <= 0f)
							{
								UnityEngine.Object.Destroy(this.ButtonCallout);
							}
						}
						if(instantiatedLight == null && renderer)
						{
							Color color3 = renderer.material.color;
							if(color3.b > colorPreset.b)
							{
								color3.b -= Time.deltaTime * 2f;
							}
							else if(color3.b < colorPreset.b)
							{
								color3.b += Time.deltaTime * 2f;
							}
							if(color3.g > colorPreset.g)
							{
								color3.g -= Time.deltaTime * 2f;
							}
							else if(color3.g < colorPreset.g)
							{
								color3.g += Time.deltaTime * 2f;
							}
							if(color3.r > colorPreset.r)
							{
								color3.r -= Time.deltaTime * 2f;
							}
							else if(color3.r < colorPreset.r)
							{
								color3.r += Time.deltaTime * 2f;
							}
							renderer.material.color = color3;
						}
					}
				}
			}
			else if(resetNow)
			{
				// Restores the starting direction for the chosen movement mode before the next
				// ride.
				if(UpThenDown)
				{
					GoingUp = true;
				}
				if(DownThenUp)
				{
					GoingUp = false;
				}
				// Any displacement makes the bucket snap back to startingPos at once and be
				// hidden, while a teleport ball is spawned where it was and flies home. The bucket
				// reappears only when the ball arrives.
				if(_transform.position != startingPos)
				{
					withRenderer.renderer.enabled = false;
					collider.enabled = false;
					instantiatedTeleport = (GameObject)Instantiate(teleportBall, _transform.position, _transform.rotation);
					_transform.position = startingPos;
				}
				if(instantiatedTeleport != null)
				{
					// The distance is measured before this frame's move, so the ball is destroyed
					// one frame after it is already within 0.2 units.
					Vector3 vector6 = instantiatedTeleport.transform.position - startingPos;
					// Lerp by deltaTime*5 closes a fixed fraction of the gap each frame, so the
					// ball slows as it nears; at 60 fps about 8% of the remaining distance per
					// frame.
					instantiatedTeleport.transform.position = Vector3.Lerp(instantiatedTeleport.transform.position, startingPos, Time.deltaTime * 5f);
					if(vector6.magnitude < 0.2f)
					{
						UnityEngine.Object.Destroy(instantiatedTeleport);
						withRenderer.renderer.enabled = true;
						collider.enabled = true;
						ThisActive = true;
						resetNow = false;
					}
				}
				// When the bucket never moved, no ball exists and the reset finishes on the same
				// frame.
				if(instantiatedTeleport == null)
				{
					ThisActive = true;
					resetNow = false;
				}
			}
		}
	}
}

public class Clock : MonoBehaviour
{
	private const float hoursToDegrees = 30f;
	private const float minutesToDegrees = 6f;
	private const float secondsToDegrees = 6f;
	public Transform hours;
	public Transform minutes;
	public Transform seconds;

	private void Start()
	{
	}

	private void Update()
	{
		DateTime now = DateTime.Now;
		// Hand angles are negative so the hands turn clockwise about Z: 15:00 gives -450 degrees,
		// the same as -90, and hands jump once per unit with no sweep.
		hours.localRotation = Quaternion.Euler(0f, 0f, (float)now.Hour * -30f);
		minutes.localRotation = Quaternion.Euler(0f, 0f, (float)now.Minute * -6f);
		seconds.localRotation = Quaternion.Euler(0f, 0f, (float)now.Second * -6f);
	}
}

public class ClockAnimator : MonoBehaviour
{
	public Transform hours;
	public Transform minutes;
	public Transform seconds;

	private void Start()
	{
	}

	private void Update()
	{
	}
}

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
		// Every door is renamed "Door", presumably so other code can find it by name.
		if(base.name != "Door")
		{
			base.name = "Door";
		}
		// A Reversed door starts in its opened pose and closes when triggered.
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
		if(!once)
		{
			// The open sound and the first-time snap to the clip end happen only on the first
			// trigger. openSounds must not be empty.
			currentClip = openSounds[UnityEngine.Random.Range(0, openSounds.Length)];
			audioSource.clip = currentClip;
			audioSource.Play();
			// OpenToZ, OpenToX and SlideDown are checked in that order; only the first set flag is
			// used.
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
			// A door without a model simply hides or shows its own renderer and collider instead
			// of animating.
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
					model.animation["drop1"].time = model.animation["drop1"].length;
					// Playing from the end at speed -1 runs the clip backwards, returning the door
					// to its start pose.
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
	/// Reset plays the opposite of Triggered: a Reversed door reopens and a normal door closes
	/// again.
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

public class DoorAnimation : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}

public class Gear : MonoBehaviour
{
	public bool clockwise;
	public float speed = 1f;
	public float delayBetween = 5f;
	public float rotationDegrees = 10f;
	public Transform target;
	private float delayTimer;
	public bool setToRotate;
	public float rotateSpeed = 1f;

	private void Start()
	{
	}

	public void Turn()
	{
		if(!setToRotate)
		{
			// Stepped mode: turns rotationDegrees about Y in one jump every delayBetween seconds.
			// The timer stops at the threshold and restarts from zero after each step.
			if(delayTimer >= delayBetween)
			{
				if(clockwise)
				{
					transform.Rotate(0f, -rotationDegrees, 0f);
					delayTimer = 0f;
				}
				if(!clockwise)
				{
					transform.Rotate(0f, rotationDegrees, 0f);
					delayTimer = 0f;
				}
			}
			if(delayTimer < delayBetween)
			{
				delayTimer += Time.deltaTime;
			}
		}
		// Continuous mode: rotateSpeed is degrees per second about Y, down for clockwise and up
		// otherwise.
		if(setToRotate)
		{
			if(clockwise)
			{
				transform.Rotate(Vector3.down * Time.deltaTime * rotateSpeed);
			}
			if(!clockwise)
			{
				transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
			}
		}
	}

	private void Update()
	{
		Turn();
	}
}
