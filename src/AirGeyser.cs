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
