using UnityEngine;

/// <summary>
/// When the player enters this trigger, the screen fades to the block texture and then the tutorial
/// level loads.
/// </summary>
public class FreeFallingTrigger : MonoBehaviour {
	
	public Texture block;
	
	private bool fade;
	private float fadeTime = 1.25f; // 2.5f is actually about 2.5 seconds
	private float fadeElapsed;
	
	
	// Use this for initialization
	void Start () {
		if(renderer != null)
		{
			// The trigger's mesh is hidden so that only its collider matters.
			renderer.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	if(fade == true) // if player has entered the trigger
		{
			fadeElapsed += Time.deltaTime;
			
			// The level loads once fadeElapsed reaches fadeTime and the cover is fully opaque.
			if(fadeElapsed >=fadeTime)
			{
				Application.LoadLevel("Level_Tutorial"); // load the specific level
			}
		}
		
	}
	
	void OnTriggerEnter(Collider hit) {
        // Only objects tagged Player start the fade, and entering again changes nothing.
        if(hit.gameObject.tag == "Player")
        {
           fade = true;
        }
    }
	
	void OnGUI()
	{
		if(fade == true) // if player has entered the trigger
		{
			GUI.color = new Color (1f,1f,1f, 0f + (fadeElapsed/fadeTime)); // fade the screen
			GUI.DrawTexture(new Rect(0f,0f, 20000, 20000), block); // cover the screen 
		}
	}
	
}
