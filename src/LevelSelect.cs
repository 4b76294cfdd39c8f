/*
 * Runs a level-select screen: Update moves a highlighted level index over two rows of five icons,
 * limited to unlocked levels, or onto a Back button below them. Confirm or back input starts the
 * fade, after which input is ignored, holdTime counts down, the fade timer runs to fadeTime and
 * then loadLevel[levelOver] or the Title scene loads. OnGUI draws everything but the title fading
 * out on that same timer.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {

	
	// image
	public Texture titleImg; // instance of title image (doesn't fade out)
	public Texture splashImg; // instance of splash image 
	public Texture map;
	public Texture backButtonUp;
	public Texture backButtonOver;
	
	
	/// <summary>
	/// OnGUI indexes these by level up to loadLevel.Length - 1, so each needs at least as many
	/// entries as loadLevel.
	/// </summary>
	public Texture[] upImages;
	public Texture[] overImages;
	public Texture[] unavailImages;
	
	public string[] loadLevel; // Does not play if left blank
	public float holdTime = 5f;
	private Rect screenRect; // the screen's size
	private Rect cropRect;
	
	public float fadeTime = 2f; // 3f is actually about 3 seconds
	private float fadeElapsed;
	
	/// <summary>
	/// Highlighted level index; 0 to 4 form the top row and 5 on the lower row, and input keeps it
	/// within 0 to LevelsCompleted.
	/// </summary>
	private int levelOver;
	
	private float delay;
	
	private bool fade;
	
	private int LevelsCompleted;
	
	private bool onLower;
	private bool backSelected;
	
	
	private bool buttonPushedOnStart;
	
	void Start()
	{
		// GetInt gives 0 for a missing key, so with nothing saved only level 0 is selectable;
		// levels 0 to LevelsCompleted inclusive are unlocked.
		LevelsCompleted = PlayerPrefs.GetInt("Levels Completed");
		// A button still held as the scene opens blocks confirm and back until all are released,
		// so that press cannot pick a level.
		if(Input.anyKey || Input.GetButton("Jump") || Input.GetButton("Start"))
		{
			buttonPushedOnStart = true;
		}
		Screen.showCursor = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(fade == false)
		{
			
			if(buttonPushedOnStart == true && !Input.anyKey && !Input.GetButton("Jump") && !Input.GetButton("Start"))
			{
				buttonPushedOnStart = false;
			}
			
			// onLower is true when the highlight is in the lower row or no lower row is unlocked;
			// e.g. LevelsCompleted 3 with levelOver 2 gives true, so Down goes to Back.
			if(levelOver <= 4 && LevelsCompleted > 4)
			{
				onLower = false;
			}
			
			else if(levelOver > 4 || LevelsCompleted <= 4)
			{
				onLower = true;
			}
			
			if(Input.GetKey (KeyCode.UpArrow) || Input.GetAxis("Vertical") > 0 || Input.GetKey (KeyCode.W) || Input.GetAxis("Up") == 1.0f) 
			{
				
				if(levelOver >= 0)
				{
					
					if(delay <= 0f)
					{	
						// Moves up a row by subtracting 5 with a floor of 0, e.g. 7 becomes 2 and,
						// with no lower row unlocked, 3 becomes 0; from Back, Up only clears
						// backSelected.
						if(onLower && !backSelected)
						{
							if(levelOver - 5 <= 0)
							{
								levelOver = 0;
							}
							else if(levelOver - 5 > 0)
							{
								levelOver -= 5;	
							}
							
							delay = 0.25f;
						}
						else if(backSelected)
						{
							backSelected = false;
							delay = 0.25f;
						}
					}
					
					else if(delay >= 0f)
					{
						delay -= Time.deltaTime;
					}
				}
				else if(levelOver <= 0)
				{
					levelOver = 0;
				}
				
			}
			
			else if(Input.GetKey (KeyCode.DownArrow) || Input.GetAxis("Vertical") < 0 || Input.GetKey (KeyCode.S) || Input.GetAxis("Up") == -1.0f) 
			{
				
				if(levelOver <= LevelsCompleted)
				{
					
					if(delay <= 0f)
					{
						// From the top row Down adds 5 clamped to LevelsCompleted, e.g. 2 becomes
						// 7 when LevelsCompleted is 9 but 6 when it is 6.
						if(!onLower && !backSelected)
						{
							if(levelOver != LevelsCompleted)
							{
								
								if(levelOver + 5 >= LevelsCompleted)
								{
									levelOver = LevelsCompleted;
								}
								else if(levelOver + 5 < LevelsCompleted)
								{
									levelOver += 5;	
								}
							
								delay = 0.25f;
							}
						}
						
						else if(onLower)
						{
							backSelected = true;
						}
					}
					else if(delay >= 0f)
					{
						delay -= Time.deltaTime;
					}
				}
				else if(levelOver > LevelsCompleted)
				{
					levelOver = LevelsCompleted;
				}
				
				// Selects Back from the lower row; the 0.25 delay set by a row move stops this
				// firing in the frame the highlight moved down.
				if(onLower && delay <= 0f)
				{
					backSelected = true;	
				}
			}
			
			else if(Input.GetKey (KeyCode.LeftArrow) || Input.GetAxis("Horizontal") < 0 || Input.GetKey (KeyCode.A)) 
			{
				
				if(levelOver > 0)
				{
					
					if(delay <= 0f)
					{
						// Left and Right step one index, so Right from 4 goes to the first icon of
						// the lower row; both are ignored while Back is selected.
						if(!backSelected)
						{
							levelOver--;
							delay = 0.25f;
						}
					}
					else if(delay >= 0f)
					{	
					
						delay -= Time.deltaTime;
					}
				}
				else if(levelOver <= 0)
				{
					levelOver = 0;
				}			
			}
			
			else if(Input.GetKey (KeyCode.RightArrow) || Input.GetAxis("Horizontal") > 0 || Input.GetKey (KeyCode.D)) 
			{
				
				if(levelOver < LevelsCompleted)
				{
					
					if(delay <= 0f)
					{
						
						if(levelOver != LevelsCompleted && !backSelected)
						{
							
							levelOver++;
							delay = 0.25f;
						}
					}
					else if(delay >= 0f)
					{	
					
						delay -= Time.deltaTime;
					}
				}
				else if(levelOver > LevelsCompleted)
				{
					levelOver = LevelsCompleted;
				}
			}

			else
			{
				// With no direction held the wait is cleared, so a fresh press moves at once while
				// a held direction repeats every 0.25 seconds.
				delay = 0f;	
			}
			
			if (Input.GetKey (KeyCode.Return) || Input.GetButton ("Jump") || Input.GetButton("Start"))
			{
				if(buttonPushedOnStart == false)
				{
					fade = true; // if player has clicked
				}
			}
			else if (Input.GetKey (KeyCode.Backspace) || Input.GetButton ("Push") || Input.GetButton("Reset"))
			{
				// These buttons set backSelected with the fade, so the Title scene loads whatever
				// level is highlighted.
				if(buttonPushedOnStart == false)
				{
					fade = true; // if player has clicked
					backSelected = true;
				}
			}
		}
		
		
		
		else if(fade == true) // if player has clicked on a start or level button
		{
			
			// holdTime is spent before the fade starts, so with the defaults of 5 and 2 the scene
			// changes about 7 seconds after the press.
			if(holdTime > 0f)
			{
				holdTime -= Time.deltaTime;	
			}
			
			if(holdTime <= 0f)
			{
				fadeElapsed += Time.deltaTime;
			}
			
			if(fadeElapsed >= fadeTime) // if the screen has faded out completely
			{
				if(backSelected == false)
					Application.LoadLevel(loadLevel[levelOver]); // load the specific level
				
				else if(backSelected == true)
					Application.LoadLevel("Title");
			}
		}
		
	}
	
	void OnGUI()
	{
	
	    Rect screenGui = new Rect(0, 0, Screen.width, Screen.height); // the use can view the whole screen
		// Splash area inset from the left and top by 1/18 and 1/32 of the screen and reaching the
		// right and bottom edges; at 1920x1080 it is x 106, y 33, 1814 by 1047.
		Rect screenGui2 = new Rect(0 + Screen.width/18, 0 + Screen.height/32, Screen.width -Screen.width/18, Screen.height -Screen.height/32);

		GUI.color = new Color (1f,1f,1f,1f);
		
		GUI.DrawTexture(screenGui, titleImg, ScaleMode.ScaleToFit);
		
		GUI.color = new Color (1f,1f,1f,1f - (fadeElapsed/fadeTime)); //make alpha image one whole when (NOT in fade) and alpha image ZERO when fade out occurs
		
		GUI.DrawTexture(screenGui2, splashImg, ScaleMode.ScaleToFit);
		
		// k is the level index, l the column and j the row; from k 5 on, l resets to 0 whenever it
		// passes 4 and j stays 1.
		int k = 0;
		int l = 0;
		int j = 0;
		
		if(!backSelected)
		{
			
			for (int i=0; i < loadLevel.Length; i++)
			{

				if(k <= 4)
				{
					j = 0;	
				}
				
				else if(k  > 4)
				{
					if(l > 4)
					{
						l = 0;	
					}
					j = 1;
				}
				
				// Integer divisions place the icons; at 1920x1080 columns start at 320, 594, 868,
				// 1142 and 1416, rows at y 270 and 540, each 240 by 240.
				float x = Screen.width/6 + (l * (Screen.width/7));
				float y = Screen.height/2 - (15 * (Screen.height/30/2)) + j * (Screen.height/4f);
				float sizeX = Screen.width/8;
				float sizeY = Screen.height/4.5f;
				
				Rect screenGui7 = new Rect(x, y, sizeX, sizeY);
				
				if(levelOver !=	k)
				{
					if(k <= LevelsCompleted)
					{
						GUI.color = new Color (1f, 1f, 1f, 1f - (fadeElapsed/fadeTime));
						GUI.DrawTexture(screenGui7, upImages[k], ScaleMode.ScaleToFit);
						
						// Stats come from PlayerPrefs keys built from the level index; a timer of
						// 0, which a missing key also gives, hides both labels, the pickup count
						// sitting half an icon right of the timer.
						string pickupKey = "LevelPickups" + k;
						string pickups = PlayerPrefs.GetInt(pickupKey).ToString();
						
						string timerKey = "level " + k;
						string timer = PlayerPrefs.GetInt(timerKey).ToString();
						
						if(timer != "0")
						{
							GUI.Label(new Rect(x+(sizeX/2f), y, sizeX, sizeY), pickups);
							GUI.Label(screenGui7, timer);
						}
					}
				
					else if(k > LevelsCompleted)
					{
						GUI.color = new Color (1f, 1f, 1f, 1f - (fadeElapsed/fadeTime));
						GUI.DrawTexture(screenGui7, unavailImages[k], ScaleMode.ScaleToFit);	
					}
				}
				
				else if(levelOver == k)
				{
					GUI.color = new Color (1f, 1f, 1f, 1f - (fadeElapsed/fadeTime));
					GUI.DrawTexture(screenGui7, overImages[k], ScaleMode.ScaleToFit);	
					
					string pickupKey = "LevelPickups" + k;
						string pickups = PlayerPrefs.GetInt(pickupKey).ToString();
						
						string timerKey = "level " + k;
						string timer = PlayerPrefs.GetInt(timerKey).ToString();
						
						if(timer != "0")
						{
							GUI.Label(new Rect(x+(sizeX/2), y, sizeX, sizeY), pickups);
							GUI.Label(screenGui7, timer);
						}
				}
				
					k++;
					l++;
			}
			
			float backSizeX = Screen.width/3.5f;
			float backSizeY = Screen.height/7.2f;
			
			float backX = Screen.width/2 - (backSizeX/2);
			float backY = Screen.height/2 + (Screen.height/3.5f);
				
			Rect screenGui9 = new Rect(backX, backY, backSizeX, backSizeY);
			
			GUI.color = new Color (1f, 1f, 1f, 1f - (fadeElapsed/fadeTime));
			GUI.DrawTexture(screenGui9, backButtonUp, ScaleMode.ScaleToFit);
		}
		
		else if(backSelected)
		{
			// With Back selected no level is highlighted: every icon is drawn as unlocked or
			// locked, and the back button uses its over texture.
			for (int i=0; i < loadLevel.Length; i++)
			{

				if(k <= 4)
				{
					j = 0;	
				}
				
				else if(k  > 4)
				{
					if(l > 4)
					{
						l = 0;	
					}
					j = 1;
				}
				
				float x = Screen.width/6 + (l * (Screen.width/7));
				float y = Screen.height/2 - (15 * (Screen.height/30/2)) + j * (Screen.height/4f);
				float sizeX = Screen.width/8;
				float sizeY = Screen.height/4.5f;
				
				Rect screenGui9 = new Rect(x, y, sizeX, sizeY);
				
					if(k <= LevelsCompleted)
					{
						GUI.color = new Color (1f, 1f, 1f, 1f - (fadeElapsed/fadeTime));
						GUI.DrawTexture(screenGui9, upImages[k], ScaleMode.ScaleToFit);
						
						string pickupKey = "LevelPickups" + k;
						string pickups = PlayerPrefs.GetInt(pickupKey).ToString();
						
						string timerKey = "level " + k;
						string timer = PlayerPrefs.GetInt(timerKey).ToString();
						
						if(timer != "0")
						{
							GUI.Label(new Rect(x+(sizeX/2f), y, sizeX, sizeY), pickups);
							GUI.Label(screenGui9, timer);
						}
					}
				
					else if(k > LevelsCompleted)
					{
						GUI.color = new Color (1f, 1f, 1f, 1f - (fadeElapsed/fadeTime));
						GUI.DrawTexture(screenGui9, unavailImages[k], ScaleMode.ScaleToFit);	
					}
			
					k++;
					l++;
			}
			
			float backSizeX = Screen.width/3.5f;
			float backSizeY = Screen.height/7.2f;
			
			float backX = Screen.width/2 - (backSizeX/2);
			float backY = Screen.height/2 + (Screen.height/3.5f);
				
			Rect screenGui10 = new Rect(backX, backY, backSizeX, backSizeY);
			
			GUI.color = new Color (1f, 1f, 1f, 1f - (fadeElapsed/fadeTime));
			GUI.DrawTexture(screenGui10, backButtonOver, ScaleMode.ScaleToFit);
			
		}
		
	}
}
