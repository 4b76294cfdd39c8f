using UnityEngine;

/// <summary>
/// Fades in from a covering texture and fades the main camera's music up when the scene opens.
/// </summary>
public class FreeFallingController : MonoBehaviour {
	
	public Texture block;
	
	private float fadeTime2 = 1.5f; // 2.5f is actually about 2.5 seconds
	private float fadeElapsed2;
	
	AudioSource music;
	
	bool started = true;
	
	// Use this for initialization
	void Start () {
		music = Camera.main.GetComponent<AudioSource>();
		// The timer starts full and counts down, so the cover begins opaque.
		fadeElapsed2 = fadeTime2;
		music.volume = 0f;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(started == true)
		{
			if(fadeElapsed2 >0f) // if fade timer has not gone down to zero
			{
				fadeElapsed2 -= Time.deltaTime; // decrase fade timer
				// The volume rises by one per second, so it reaches 1 after about a second, before
				// the 1.5 second fade ends.
				if(music.volume < 1f)
				{
					music.volume += Time.deltaTime;
				}
			}
			
			else if(fadeElapsed2 <=0f)
			{
				fadeElapsed2 = 0f;
				// Once started is false the cover is no longer drawn and the music is left at its
				// current volume.
				started = false;
			}
		}
		
	}
	
	void OnGUI()
	{
		if(started == true)
		{
			GUI.color = new Color (1f,1f,1f, 0f + (fadeElapsed2/fadeTime2)); // fade the screen
			// A 20000 by 20000 rect is used to cover any screen size.
			GUI.DrawTexture(new Rect(0f,0f, 20000, 20000), block, ScaleMode.ScaleToFit); // cover the screen 
		}
	}
	
}
