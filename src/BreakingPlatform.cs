using UnityEngine;

/// <summary>
/// Platform that hides itself when the boulder rests on it and shows again through Reset.
/// </summary>
public class BreakingPlatform : MonoBehaviour {

	private float TimeLeft = 1f;
	private float ResetTime = 3f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void Break()
	{
		// TimeLeft starts at 1 and drops by one frame's time per call, so the platform breaks once
		// it has been called for a second.
		TimeLeft -= Time.deltaTime;
		
		if(TimeLeft <= 0)
		{
			Debug.Log("Broken");
			renderer.enabled = false;
			collider.enabled = false;
			Reset();
		}
		
		
	}
	
	public void Reset()
	{
		// Reset runs straight after Break hides the platform, and shows it again once it has been
		// called for three seconds.
		ResetTime -= Time.deltaTime;
		if(ResetTime <= 0)
		{
			Debug.Log("Reset");
			renderer.enabled = true;
			collider.enabled = true;
			TimeLeft = 1f;
			ResetTime = 3f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
