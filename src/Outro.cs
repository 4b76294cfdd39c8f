/*
 * Plays the ending: every frame calls Play on the idle animation of the kid and both doors; after
 * holdTime seconds a block texture fades in over 1.75 seconds, then the credits texture scrolls up
 * and the Title scene loads after 37 seconds of scrolling.
 */
using UnityEngine;

public class Outro : MonoBehaviour {
	
	public Texture block;
	public Texture credits;
	
	public float holdTime;
	private float fadeTime = 1.75f; // 3f is actually about 3 seconds

	private float fadeTimeElapsed;
	private float timeElapsed;
	private Rect screenRect;
	
	/// <summary>
	/// Screen size is read when the component is created, so later resolution changes do not resize
	/// these rectangles.
	/// </summary>
	private float _width = Screen.width;
	private float _height = Screen.height;
	
	private bool rollCredits;
	private Rect creditsRect;
	private float creditsY;
	private float creditsTime;
	
	public GameObject door1;
	public GameObject door2;
	public GameObject kid;

	// Update is called once per frame
	void Update () 
	{
		
		screenRect = new Rect (0f, 0f, _width, _height);

	
		kid.animation.Play("idle");
		door1.animation.Play("idle");
		door2.animation.Play("idle");
		
		if( timeElapsed < holdTime)
			timeElapsed += Time.deltaTime;
		
		if(timeElapsed >= holdTime)
		{
			
			if(fadeTimeElapsed < fadeTime)
			{
				fadeTimeElapsed += Time.deltaTime;
				creditsY = 70;
			}
			
			if(fadeTimeElapsed >= fadeTime)
			{
				rollCredits = true;
			}
			
		}
		
		if(rollCredits == true)
		{
			// Scrolls up from y 70 at 0.2222 screen heights per second, about 240 pixels a second
			// at 1080 high.
			creditsY -= Time.deltaTime * (_height * 0.2222f);
			
			
			float creditsWidth = _width;
			float creditsHeight = _width * 5f;
			creditsRect = new Rect (0f, creditsY, creditsWidth, creditsHeight);
			
			creditsTime += Time.deltaTime;
			
			if(creditsTime > 37f)
			{
				Application.LoadLevel("Title");
			}
		}
		
	
		
	}
	
	void OnGUI()
	{
		GUI.color = new Color (1f,1f,1f, 0f + (fadeTimeElapsed/fadeTime));
		GUI.DrawTexture(screenRect, block);
		
		if(rollCredits == true)
		{
			GUI.DrawTexture(creditsRect, credits, ScaleMode.ScaleToFit);
		}
	}
}
