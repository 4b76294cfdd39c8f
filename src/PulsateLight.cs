/*
 * Ramps the light's intensity up to its starting value plus 1 and back down to the start minus
 * 1.75, or to 0 if that comes first, at 1/1.75 (about 0.57) per second, so a full 2.75 swing takes
 * about 4.8 seconds.
 */
using UnityEngine;

public class PulsateLight : Base {
	float startingIntensity;
	private bool lightDown;
	// Use this for initialization
	void Start () {
		startingIntensity = light.intensity;
		float random = RandomFloat(startingIntensity - 1.75f, startingIntensity);
		
		light.intensity = random;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(lightDown)
		{
			if(light.intensity > startingIntensity- 1.75f)
			{
				light.intensity -= Time.deltaTime /1.75f;
			}
			else if(light.intensity <= startingIntensity - 1.75f)
			{
				lightDown = false;
			}
			if(light.intensity <= 0)
			{
				lightDown = false;
			}
		}
		else if(!lightDown)
		{
			if(light.intensity < startingIntensity + 1)
			{
				light.intensity += Time.deltaTime /1.75f;
			}
			else if(light.intensity >= startingIntensity + 1)
			{
				lightDown = true;
			}
		}
	}
}
