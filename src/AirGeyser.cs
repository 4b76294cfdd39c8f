/*
 * Lifts a scripted lightball above a geyser while the player is near. Within 1.25 units and with
 * no lightball set, Update asks the player's SpawnLightball for one through
 * SetFromScripted(gameObject, "geyser"). setLightball is how a lightball is handed in. Once one is
 * set, each frame raises and tumbles it, runs the steam at energy 3, plays the sound and keeps a
 * steam cube under it. Near the player a button callout fades and the withSMR colour tints red.
 * Both ease back once the player is away and no lightball is set.
 */
using UnityEngine;

public class AirGeyser : Base
{
	public ParticleEmitter steam;
	/// <summary>
	/// Compared with the full distance from the geyser to the lightball, not just the height
	/// gained.
	/// </summary>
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
	/// <summary>
	/// Set when the sound starts and cleared only when the player leaves with no lightball set, so
	/// the clip is not restarted each time it finishes.
	/// </summary>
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
		toPlayer = transform.position - player.transform.position;
		if(instantiatedLight != null)
		{
			steam.minEnergy = 3f;
			steam.maxEnergy = 3f;
			if(audioSource.isPlaying == false && playingSound == false)
			{
				audioSource.Play();
				playingSound = true;
			}
			if(instantiatedCubeParticles == null)
			{
				// Made once per lightball and destroyed in the far branch; it follows the
				// lightball only while the lightball is still rising.
				instantiatedCubeParticles = (GameObject)Instantiate(Resources.Load("CubeSteamParticle"), transform.position, new Quaternion(0f, 0f, 0f, 0f));
			}
			Vector3 toLight = instantiatedLight.transform.position - transform.position;
			// With riseSpeed 2 and MaxHeight 2, a lightball starting at the geyser climbs 2 units
			// a second and stops after about one second.
			if(toLight.magnitude < MaxHeight)
			{
				instantiatedLight.transform.position = new Vector3(instantiatedLight.transform.position.x, instantiatedLight.transform.position.y + Time.deltaTime * riseSpeed, instantiatedLight.transform.position.z);
				instantiatedCubeParticles.transform.position = new Vector3(instantiatedLight.transform.position.x, instantiatedLight.transform.position.y - 0.5f, instantiatedLight.transform.position.z);
			}
			instantiatedLight.transform.Rotate(RandomFloat(0f, 1f), RandomFloat(0f, 1f), RandomFloat(0f, 1f));
		}
		// At exactly 1.25 neither this branch nor the far one runs, so nothing changes that frame.
		if(toPlayer.magnitude < 1.25f)
		{
			if(instantiatedLight == null)
			{
				player.GetComponent<SpawnLightball>().scriptedLightball = true;
				player.GetComponent<SpawnLightball>().SetFromScripted(gameObject, "geyser");
			}
			if(this.ButtonCallout == null)
			{
				// The callout starts fully transparent and fades in at 1 alpha per second through
				// ChangeColor, so it is fully shown after one second.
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
			if(renderer)
			{
				Color color = smr.material.color;
				if(color.b > 0f)
				{
					// Blue and green fall and red rises by 2 per second, so a white tint turns red
					// in about half a second.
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
				smr.material.color = color;
			}
		}
		else if(toPlayer.magnitude > 1.25f)
		{
			if(this.ButtonCallout != null)
			{
				GUITexture gt = this.ButtonCallout.GetComponent<GUITexture>();
				gt.color = ChangeColor(gt.color, new Color(1f, 1f, 1f, 0f), 1f);
				// ChangeColor lands exactly on alpha 0, so this test is met and the callout is
				// removed once it has faded.
				if(gt.color.a <= 0f)
				{
					Destroy(this.ButtonCallout);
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
					Destroy(instantiatedCubeParticles);
				}
				if(renderer)
				{
					Color color = smr.material.color;
					// Each channel walks back toward the colour read in Start at 2 per second.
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
					smr.material.color = color;
				}
			}
		}
	}
}
