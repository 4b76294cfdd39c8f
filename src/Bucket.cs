/*
 * Carries a scripted lightball up or down between MinHeight and MaxHeight. While the bucket is
 * active, the player is within 2 units and no lightball is set, Update asks the player's
 * SpawnLightball for one through SetFromScripted(gameObject, "bucket"). setLightball hands it in.
 * With a lightball set, the bucket holds it one unit above itself and travels by mode: with
 * neither flag it rises once to one unit below MaxHeight. UpThenDown rises, then drops to one unit
 * above MinHeight. DownThenUp drops, then rises. At the end of the trip it sets endScriptedOnThis
 * and goes inactive. Reset sends it back to its Start position.
 */
using UnityEngine;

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
	/// <summary>
	/// Cleared at the end of a trip; while false the bucket neither shows the callout, tints nor
	/// asks for a lightball.
	/// </summary>
	public bool ThisActive = true;
	private bool resetNow;
	private GameObject teleportBall;
	private GameObject instantiatedTeleport;
	private bool GoingUp;
	/// <summary>
	/// Grows by 0.015 per frame, not scaled by time, up to MaxSpeed; from 0 it takes about 134
	/// frames to reach 2.
	/// </summary>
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
		// The position Reset returns the bucket to.
		startingPos = transform.position;
		// The player's teleport-ball prefab, copied at Reset to show the bucket travelling home.
		teleportBall = player.GetComponent<SpawnLightball>().TeleportBall;
		// With both flags set the error is logged, but UpThenDown wins because Update tests it
		// first; with neither, GoingUp keeps its default and is not read while travelling.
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
		// Reset clears the player's scripted flag at once; the move home happens over the
		// following Updates.
		player.GetComponent<SpawnLightball>().scriptedLightball = false;
		ThisActive = true;
	}

	public void setLightball(GameObject lightball)
	{
		instantiatedLight = lightball;
	}

	private void Update()
	{
		// The line runs from one unit above the bucket straight up to MaxHeight's height and is
		// redrawn even while paused.
		line.SetPosition(0, new Vector3(_transform.position.x, _transform.position.y + 1f, _transform.position.z));
		line.SetPosition(1, new Vector3(_transform.position.x, MaxHeight.position.y, _transform.position.z));
		if(!isPaused)
		{
			if(!resetNow)
			{
				toPlayer = transform.position - player.transform.position;
				if(instantiatedLight != null)
				{
					// The lightball is pinned one unit above the bucket each frame, so it rides
					// along.
					instantiatedLight.transform.position = new Vector3(_transform.position.x, _transform.position.y + 1f, _transform.position.z);
					if(!UpThenDown && !DownThenUp)
					{
						// x and z match, so the magnitude is just the vertical gap to one unit
						// below MaxHeight.
						Vector3 toTop = transform.position - new Vector3(_transform.position.x, MaxHeight.position.y - 1f, _transform.position.z);
						if(transform.position.y < MaxHeight.position.y - 1f)
						{
							// Speeds up while more than 2 units away and slows inside 2, but no
							// further once Speed is at or below 0.25.
							if(toTop.magnitude > 2f)
							{
								if(Speed < MaxSpeed)
								{
									Speed += 0.015f;
								}
							}
							else if(toTop.magnitude <= 2f && Speed > 0.25f)
							{
								Speed -= 0.015f;
							}
							// MaxHeight turns about its y axis by Speed degrees a frame, the
							// opposite way while descending.
							MaxHeight.Rotate(0f, -1f * Speed, 0f);
							_transform.position = new Vector3(_transform.position.x, _transform.position.y + Time.deltaTime * Speed, _transform.position.z);
							if(!audioSource1.isPlaying && !audioSource2.isPlaying)
							{
								audioSource1.Play();
								audioSource2.Play();
							}
						}
						else
						{
							// The one-way trip is over: the sounds stop and the player's
							// SpawnLightball gets endScriptedOnThis.
							audioSource1.Stop();
							audioSource2.Stop();
							player.GetComponent<SpawnLightball>().endScriptedOnThis = true;
							ThisActive = false;
						}
					}
					else if(UpThenDown)
					{
						if(GoingUp)
						{
							Vector3 toTop = _transform.position - new Vector3(_transform.position.x, MaxHeight.position.y - 1f, _transform.position.z);
							if(transform.position.y < MaxHeight.position.y - 1f)
							{
								if(toTop.magnitude > 2f)
								{
									if(Speed < MaxSpeed)
									{
										Speed += 0.015f;
									}
								}
								else if(toTop.magnitude <= 2f && Speed > 0.25f)
								{
									Speed -= 0.015f;
								}
								MaxHeight.Rotate(0f, -1f * Speed, 0f);
								_transform.position = new Vector3(_transform.position.x, _transform.position.y + Time.deltaTime * Speed, _transform.position.z);
							}
							else if(transform.position.y >= MaxHeight.position.y - 1f)
							{
								// At the top the direction flips, and the next frame starts the
								// descent.
								GoingUp = false;
							}
						}
						else if(!GoingUp)
						{
							Vector3 toBottom = _transform.position - new Vector3(_transform.position.x, MinHeight.position.y + 1f, _transform.position.z);
							if(_transform.position.y > MinHeight.position.y + 1f)
							{
								if(toBottom.magnitude > 2f)
								{
									if(Speed < MaxSpeed)
									{
										Speed += 0.015f;
									}
								}
								else if(toBottom.magnitude <= 2f && Speed > 0.25f)
								{
									Speed -= 0.015f;
								}
								MaxHeight.Rotate(0f, 1f * Speed, 0f);
								_transform.position = new Vector3(_transform.position.x, _transform.position.y - Time.deltaTime * Speed, _transform.position.z);
							}
							else if(_transform.position.y <= MinHeight.position.y + 1f)
							{
								// Reaching the bottom ends an UpThenDown trip.
								player.GetComponent<SpawnLightball>().endScriptedOnThis = true;
								ThisActive = false;
							}
						}
					}
					else if(DownThenUp)
					{
						if(GoingUp)
						{
							// The collider stays off for the whole rise.
							collider.enabled = false;
							Vector3 toTop = _transform.position - new Vector3(_transform.position.x, MaxHeight.position.y - 1f, _transform.position.z);
							if(_transform.position.y < MaxHeight.position.y - 1f)
							{
								if(toTop.magnitude > 2f)
								{
									if(Speed < MaxSpeed)
									{
										Speed += 0.015f;
									}
								}
								else if(toTop.magnitude <= 2f && Speed > 0.25f)
								{
									Speed -= 0.015f;
								}
								_transform.position = new Vector3(_transform.position.x, _transform.position.y + Time.deltaTime * Speed, _transform.position.z);
							}
							else if(_transform.position.y >= MaxHeight.position.y - 1f)
							{
								// Reaching the top ends a DownThenUp trip.
								player.GetComponent<SpawnLightball>().endScriptedOnThis = true;
								ThisActive = false;
							}
						}
						else if(!GoingUp)
						{
							Vector3 toBottom = _transform.position - new Vector3(_transform.position.x, MinHeight.position.y + 1f, _transform.position.z);
							if(_transform.position.y > MinHeight.position.y + 1f)
							{
								if(toBottom.magnitude > 2f)
								{
									if(Speed < MaxSpeed)
									{
										Speed += 0.015f;
									}
								}
								else if(toBottom.magnitude <= 2f && Speed > 0.25f)
								{
									Speed -= 0.015f;
								}
								_transform.position = new Vector3(_transform.position.x, _transform.position.y - Time.deltaTime * Speed, _transform.position.z);
							}
							else if(_transform.position.y <= MinHeight.position.y + 1f)
							{
								// At the bottom the direction flips to rising.
								GoingUp = true;
								collider.enabled = false;
							}
						}
					}
				}
				else
				{
					// With no lightball set, both sounds stop.
					audioSource1.Stop();
					audioSource2.Stop();
				}
				if(ThisActive)
				{
					// At exactly 2 units neither the near nor the far branch runs that frame.
					if(toPlayer.magnitude < 2f)
					{
						if(this.ButtonCallout == null)
						{
							this.ButtonCallout = (GameObject)Instantiate(Resources.Load("B Callout2"), transform.position, transform.rotation);
							this.ButtonCallout.GetComponent<ButtonCallout>().target = _transform;
							GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
							Color color = gt.color;
							color.a = 0f;
							gt.color = color;
						}
						if(this.ButtonCallout != null)
						{
							if(instantiatedLight == null)
							{
								GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
								gt.color = ChangeColor(gt.color, new Color(1f, 1f, 1f, 1f), 1f);
							}
							if(instantiatedLight != null)
							{
								GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
								gt.color = ChangeColor(gt.color, new Color(1f, 1f, 1f, 0f), 1f);
							}
						}
						// Asked every frame while the player is near and no lightball is set, with
						// scriptedLightball set before the call.
						if(instantiatedLight == null)
						{
							player.GetComponent<SpawnLightball>().scriptedLightball = true;
							player.GetComponent<SpawnLightball>().SetFromScripted(gameObject, "bucket");
						}
						if(renderer)
						{
							Color color = renderer.material.color;
							// Blue and green fall and red rises by 2 per second, turning a white
							// tint red in about half a second.
							if(color.b > 0f)
							{
								color.b -= Time.deltaTime * 2f;
							}
							if(color.g > 0f)
							{
								color.g -= Time.deltaTime * 2f;
							}
							if(color.r < 1f)
							{
								color.r += Time.deltaTime * 2f;
							}
							renderer.material.color = color;
						}
					}
					else if(toPlayer.magnitude > 2f)
					{
						if(this.ButtonCallout != null)
						{
							GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
							gt.color = ChangeColor(gt.color, new Color(1f, 1f, 1f, 0f), 1f);
							if(gt.color.a <= 0f)
							{
								Destroy(this.ButtonCallout);
							}
						}
						// The tint eases back toward the colour read in Start only when no
						// lightball is set.
						if(instantiatedLight == null && renderer)
						{
							Color color = renderer.material.color;
							if(color.b > colorPreset.b)
							{
								color.b -= Time.deltaTime * 2f;
							}
							else if(color.b < colorPreset.b)
							{
								color.b += Time.deltaTime * 2f;
							}
							if(color.g > colorPreset.g)
							{
								color.g -= Time.deltaTime * 2f;
							}
							else if(color.g < colorPreset.g)
							{
								color.g += Time.deltaTime * 2f;
							}
							if(color.r > colorPreset.r)
							{
								color.r -= Time.deltaTime * 2f;
							}
							else if(color.r < colorPreset.r)
							{
								color.r += Time.deltaTime * 2f;
							}
							renderer.material.color = color;
						}
					}
				}
			}
			else if(resetNow)
			{
				// The direction is restored for the mode; with neither flag, GoingUp is left as it
				// was.
				if(UpThenDown)
				{
					GoingUp = true;
				}
				if(DownThenUp)
				{
					GoingUp = false;
				}
				// A moved bucket is hidden and its collider turned off. A teleport ball is left at
				// its spot while the bucket itself jumps home.
				if(_transform.position != startingPos)
				{
					withRenderer.renderer.enabled = false;
					collider.enabled = false;
					instantiatedTeleport = (GameObject)Instantiate(teleportBall, _transform.position, _transform.rotation);
					_transform.position = startingPos;
				}
				if(instantiatedTeleport != null)
				{
					Vector3 toStart = instantiatedTeleport.transform.position - startingPos;
					// The ball closes Time.deltaTime * 5 of the remaining gap each frame, about 8%
					// at 60 frames a second; toStart is measured before the move.
					instantiatedTeleport.transform.position = Vector3.Lerp(instantiatedTeleport.transform.position, startingPos, Time.deltaTime * 5f);
					// Within 0.2 of the start the ball is removed, and the bucket is shown, solid
					// and active again.
					if(toStart.magnitude < 0.2f)
					{
						Destroy(instantiatedTeleport);
						withRenderer.renderer.enabled = true;
						collider.enabled = true;
						ThisActive = true;
						resetNow = false;
					}
				}
				// A bucket that never moved has no ball, so its reset ends in this frame.
				if(instantiatedTeleport == null)
				{
					ThisActive = true;
					resetNow = false;
				}
			}
		}
	}
}
