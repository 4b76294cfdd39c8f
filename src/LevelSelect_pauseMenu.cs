using UnityEngine;

/// <summary>
/// Pause-menu form of the level select. The bottom button is Resume, and backSelected tracks it.
/// levelOver runs from 0 to LevelsCompleted, so levels, loadLevel and highScores need at least
/// LevelsCompleted + 1 entries.
/// </summary>
public class LevelSelect_pauseMenu : ScreenManager {
	public float holdTime = 5f;							// Stay on screen for X amount of time before fadeing
	public float fadeTime = 2f;							// When fading in/out, take X amount of time
	public GameObject title;							// The title screen prefab
	public Texture[] levels;							// The thumbnail image of each level
	public Texture splashImg;							// Naming variable for the splash image
	public Texture block;								// Naming variable for blocking the view of the monkey at the end
	public Texture level;								// The "Level" sign Image
	public Texture resume;								// The "RESUME" Image
	public Texture resumeOver;							// The "RESUME"(orange) Image
	public Texture leftArrow;							// The left arrow over the level image
	public Texture rightArrow;							// The right arrow over the level image
	public Texture rightArrowUnavail;					// The right arrow (grey) over the level image
	private float fadeElapsed;							// When fading in/out, see how much time they've been fading
	
	
	public Texture Gold;
	public Texture Silver;
	public Texture Bronze;
	
	
	private int levelOver = 0;							// What level is the user hovering over?
	private float delay = 0f;							// Wait some time before repeating actions
	private bool fade = false;							// Should we fade in/out or not
	private int LevelsCompleted;
	
	public string[] loadLevel;							// The names of different levels
	bool backSelected = false;							// Determines if the user is selecting the back button or not
	private bool buttonPushedOnStart;					// Can't have a button pushed and instantly jump the level
	
	private float targetPositionX;
	private float targetPositionY;
	
	private float currentPosX;
	private float currentPosY;

	public Texture shardImage;
	
	public Texture zero;
	public Texture one;
	public Texture two;
	public Texture three;
	public Texture four;
	public Texture five;
	public Texture six;
	public Texture seven;
	public Texture eight;
	public Texture nine;
	public Texture slash;
	public Texture dash;
		
	int currentDisplayHS;
	int currentDisplayTotal;
	int highScore;

	GameObject instantiatedTitle;

	bool levelFade;										// This is when the level is fading in or out (not the whole screen)
	float levelFadeTime = .25f;							// When fading in/out, take X amount of time
	float levelFadeElapsed;
	bool levelFadeIn = true;							// Should it fade in or out?
	bool increaseLevel = true;							// Should we go up one level or go down one?
	
	int[] highScores = new int[10];						// These are all the highscore values
	
	Texture Medal;										// The image to display for the medal
	string medalType;									// Control what medal is earned
	
	public AudioSource hoverSound;
	public AudioSource hoverSound2;
	public AudioSource selectSound;

	bool started = true;
	
	// Use this for initialization
	void Start () {
		started = true;
		// This menu has no fade-in step in Update and draws no block overlay.
		fadeElapsed = fadeTime;						// Fade In
		LevelsCompleted = PlayerPrefs.GetInt("Levels Completed");
		// Without this check, the button that opened the pause menu would immediately act as
		// Enter.
		if (Input.anyKey || Input.GetButton("Jump") || Input.GetButton("Start")) {	// If they pressed ANY key, like the button to get here, don't let that count
			buttonPushedOnStart = true;
		}

		Screen.showCursor = false;					// Hide this dang cursor!

		float screen_height = Screen.height;		// Hold the screen height
		float screen_width = Screen.width;			// Hold the screen width
		
		for(int i=0; i<10; i++){					// Collect the Highscores
			string tempKey = "level " + i;
			// Keys are "level 0" to "level 9". A missing key reads as 0.
			highScores[i] = PlayerPrefs.GetInt(tempKey);
		}
		currentDisplayHS = highScores[0];
	}
	
	// Update is called once per frame
	void Update () {
		if (buttonPushedOnStart) {
			if (!Input.anyKey && !Input.GetButton("Jump") && !Input.GetButton("Start")) {	// If they dropped their button AND are back on the level select, allow input
				buttonPushedOnStart = false;
			}
		}
		if (!fade) {
			if (levelFade) {							// See if we are fading from one level to the next
				if (levelFadeIn) {						// Should it fade in?
					if (levelFadeElapsed < levelFadeTime) {
						// Steps a fixed 0.016 per frame instead of Time.deltaTime, so timing
						// counts frames. It still advances when Time.timeScale is 0, where
						// Time.deltaTime would be 0. A 0.25 swap phase takes 16 frames.
						levelFadeElapsed += 0.016f;
					} else if (levelFadeElapsed >= levelFadeTime) {
						// The index changes only at the peak, while the splash hides the
						// thumbnail.
						if (increaseLevel) {			// Determine to go up or down in level
							levelOver++;
						}
						else {
							levelOver--;
						}
						levelFadeIn = false;
					}		
				}
				else if(levelFadeElapsed > 0){  		// Fade out, the new level image
					levelFadeElapsed -= 0.016f;	
				}
				else if(levelFadeElapsed <= 0){ 
					// Once alpha reaches 0 the swap ends, and arrows can start a new step.
					levelFadeIn = true;
					levelFade = false;
				}
			}	// End Fade in/out
			if (Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Horizontal") > 0 || Input.GetKey(KeyCode.D)) {
				if (levelOver < LevelsCompleted) {						// If they move to the right on the control, go up on levels
					// No new step starts while a swap is running.
					if (!levelFade) {
						if (delay <= 0) {
							if (levelOver != LevelsCompleted) {
								levelFade = true;				// Start the fading process
								increaseLevel = true;			// Move up a level
								// A delay of 0.25 at 0.016 per frame means a held arrow repeats
								// about every 16 frames.
								delay = .25f;					// Start the delay process so they'll know when to move in a direction again
								hoverSound.Play();
							}
						} else if (delay >= 0) {
							delay -= 0.016f;					// Wait a bit before doing another action
						}
					} else {
						if (levelOver > LevelsCompleted) {
							levelOver = 1;
						}
					}
					if (backSelected) {
						backSelected = false;				// Unselect "Resume" - we have pressed an arrow key
					}
				}
			}
			else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Horizontal") < 0 || Input.GetKey(KeyCode.A)) {
				if (levelOver > 0) {									// If they move to the left on the control, go down on levels
					if (!levelFade) {
						if (delay <= 0) {
							levelFade = true;				// Start the fading process
							increaseLevel = false;			// Move down a level
							delay = .25f;					// Start the delay process so they'll know when to move in a direction again
							hoverSound2.Play();
						} else if (delay >= 0) {
							delay -= 0.016f;					// Wait a bit before doing another action
						}
					} else {
						if (levelOver <= 0) {
							levelOver = 0;
						}
					}
					if (backSelected) {
						backSelected = false;				// Unselect "Resume" - we have pressed an arrow key
					}
				}
			}
			else if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxis("Vertical") < 0 || Input.GetKey(KeyCode.S)) {
				// In this menu the highlighted button is Resume.
				if (!backSelected) {							// If Home is Not Selected and the S key was Pressed, Select the Back button
					backSelected = true;
					hoverSound.Play();
				}
			}
			else if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxis("Vertical") > 0 || Input.GetKey(KeyCode.W)) {
				if (backSelected) {							// If Home is Selected and the W key was Pressed, deselect the Back button
					backSelected = false;
					hoverSound2.Play();
				}
			}
			else {
				// Releasing every direction clears the delay, so the next press acts at once.
				delay = 0f;									// Reset the delay for the delay before going up/down in levels
			}
			if (Input.GetKey(KeyCode.Return) || Input.GetButton("Jump") || Input.GetButton("Start")) {
				// Enter on a level starts the fade. Enter on Resume unpauses at once and closes
				// the menu.
				if(!buttonPushedOnStart){
					if(!backSelected){
						fade = true;							// Starts fading out based on Space/Enter
					}
					else{										// Go back to the game
						// Requires an object tagged "GameController" with a Game_Controller
						// component; if either is missing, this line throws.
						GameObject.FindWithTag("GameController").GetComponent<Game_Controller>().unPause();
						Destroy(gameObject);
					}
				}
			}
			// Escape removes the menu directly and does not call unPause.
			if(Input.GetKey(KeyCode.Escape)){
				Destroy(gameObject);
			}
			// Counts one point per frame toward the hovered level's score, e.g. from 20 down to 12
			// over 8 frames.
			if(currentDisplayHS != highScores[levelOver]){
				currentDisplayHS = ScrollInt(currentDisplayHS, highScores[levelOver]);
			}
		} else { if (fade) {
			// Counts down 0.016 per frame, so the default 5 s hold lasts 313 frames.
			if (holdTime > 0) {								// Hold the current screen before fadeing
				holdTime -= 0.016f;
			}
			if (holdTime <= 0) {
				fadeElapsed += 0.016f;
			}
			if (fadeElapsed >= fadeTime) {
				if(!backSelected){
					Application.LoadLevel(loadLevel[levelOver]);			// Load the level requested
				} else {
					if(backSelected && instantiatedTitle == null){			// If we selected the back button, remove this current LevelSelect
						Destroy (gameObject);		// Destroy the level select
					}
				}
			}
		}
		}
	}
	
	/// <summary>
	/// Returns the target once it is reached, so the displayed score never overshoots.
	/// </summary>
	int ScrollInt(int currentInt, int targetInt){		// Scroll a value from one number to the next in units of 1
		if(currentInt != targetInt){
			int returnValue = currentInt;
			if(currentInt > targetInt){
				returnValue--;
			}else if(currentInt < targetInt){
				returnValue++;
			}
			return returnValue;
		}
		return targetInt;
	}
	
	/// <summary>
	/// Steps 0.016 * speed per call and clamps at the target. For example, 0 toward 1 at speed 2
	/// gives 0.032 per call.
	/// </summary>
	float ChangeFloat(float changeThis, float target, float speed){		// Change a value to target at rate relative to time
		if(changeThis != target){
			float returnValue = changeThis;
			if(changeThis > target){
				returnValue-=0.016f*speed;
				if(returnValue <= target){
					returnValue = target;
				}
			}else if(changeThis < target){
				returnValue+=0.016f*speed;
				if(returnValue >= target){
					returnValue = target;
				}
			}
			return returnValue;
		}
		return changeThis;
	}
	
	void OnGUI() {
		float img_w = Screen.width, img_h = Screen.height;
		Rect Load = new Rect(0, 0, img_w, img_h);							// Create the rectangle for the texture to fit in
		GUI.DrawTexture (Load, splashImg, ScaleMode.ScaleToFit);			// Draw the splash img
		GUI.color = Color.white;											// Determine the color of the textures
		// Draw order matters. With the swap alpha at 1 the second splash fully covers the
		// thumbnail; at 0 the thumbnail shows fully.
		GUI.DrawTexture (Load, levels [levelOver], ScaleMode.ScaleToFit);	// Draw the texture on top of the splash fading in or out (levels contains the thumbnails to fade between)
		GUI.color = new Color (1f, 1f, 1f, 0f + levelFadeElapsed/levelFadeTime);	// Apply the fade in/out
		GUI.DrawTexture (Load, splashImg, ScaleMode.ScaleToFit);			// Draw the splash image, with alpha determined by above line
		GUI.color = Color.white;											// Determine the color of the textures
		// Positions are fractions of the screen, so the layout scales. At 1920 wide the shard sits
		// at x = 128.
		float loadX = (0 + (img_w / (15f)));								// The X position for the Shard image
		float loadY = (0 + (img_h / (2.25f)));								// The Y position for the Shard image
		float loadWidth = (img_w * .2f * .1125f);							// The width for the Shard image
		float loadHeight = (img_h * .15f * .2625f);							// The height for the Shard image
		Rect shardRect = new Rect (loadX, loadY, loadWidth, loadHeight);	// Create the rectangle for the Shard to fit in
		GUI.DrawTexture (shardRect, shardImage, ScaleMode.ScaleToFit);		// Draw the Shard image
		
		string stringHSValue = currentDisplayHS.ToString ();				// Convert the current level's highscore into a string
		// A score of 17 becomes "17/20", five glyphs spaced img_w / 64 apart.
		string tempString = stringHSValue + "/20";							// Create string of the "score/20"
		char[] HSvalues = Split (tempString);								// Convert the string to a char[] to use with the getTexture function
		for (int i = 0; i < HSvalues.Length; i++) {							// And draw the textures
			Texture digit = getTexture (HSvalues[i]);						// Set the current texture depending on the next char in the array
			float loadX1 = (0 + (img_w / (15f)) + (i * (img_w / (64f))) + ((img_w / (32f))));	// The X position for the current texture
			float loadY1 = (0 + (img_h / (2.225f)));						// The Y position for the current texture
			// At 1920x1080 each glyph box is 28.8 x 28.35 px.
			float loadWidth1 = (img_w * .015f);								// The width for the current texture
			float loadHeight1 = (img_h * .02625f);							// The height for the current texture
			Rect digitRect = new Rect (loadX1, loadY1, loadWidth1, loadHeight1);// Create the rectangle for the current texture to fit in
			// Characters with no texture come back null and are skipped.
			if (digit != null) {
				GUI.DrawTexture (digitRect, digit, ScaleMode.ScaleToFit);	// Draw the highscore
			}
		}
		
		// Gold at 20 or more, silver for 17–19, bronze for 10–16. Below 10 nothing is drawn.
		if (highScores [levelOver] >= 20) {									// Determine what medal they've earned
			medalType = "gold";
		} else if (highScores [levelOver] < 20 && highScores [levelOver] >= 17) {
			medalType = "silver";
		} else if (highScores [levelOver] < 17 && highScores [levelOver] >= 10) {
			medalType = "bronze";
		} else {
			medalType = "none";
		}
		
		Medal = getTexture (medalType);										// Set the proper texture
		if (Medal != null) {												// Draw it
			float pauseX = (img_w / (6f));									// The X position for the medal
			float pauseY = (img_h / (2.15f));								// The Y position for the medal
			float pauseWidth = (img_w / (10f));								// The width for the medal
			// Using the same value for width and height keeps the medal square.
			Rect pauseRect = new Rect (pauseX, pauseY, pauseWidth, pauseWidth);	// Create the rectangle for the medal to fit in
			GUI.DrawTexture (pauseRect, Medal, ScaleMode.ScaleToFit);		// Draw the medal
		}
		
		
		float loadX2 = (0 + (img_w / (15f)));								//	The level's X position
		float loadY2 = (0 + (img_h / (3f)));								//	The level's Y position
		float loadWidth2 = (img_w * .128125f);								//	The level's width
		float loadHeight2 = (img_h * .0933f);								//	The level's height
		Rect level_rect = new Rect (loadX2, loadY2, loadWidth2, loadHeight2);	//	Create the rectangle for the level selection string to fit in
		GUI.DrawTexture (level_rect, level, ScaleMode.ScaleToFit);			// Draw the level selection string
		string levelStr = null;												// Determine what level the string should be, depending on the hovered level
		// Index 0 reads "0-1". Indices 1–9 map to worlds 1–3 with three stages each. Any other
		// index leaves levelStr null.
		switch (levelOver) {
			case 0:
				levelStr = "0-1";
				break;
			case 1:
				levelStr = "1-1";
				break;
			case 2:
				levelStr = "1-2";
				break;
			case 3:
				levelStr = "1-3";
				break;
			case 4:
				levelStr = "2-1";
				break;
			case 5:
				levelStr = "2-2";
				break;
			case 6:
				levelStr = "2-3";
				break;
			case 7:
				levelStr = "3-1";
				break;
			case 8:
				levelStr = "3-2";
				break;
			case 9:
				levelStr = "3-3";
				break;
		}
		char[] levelNumbers = Split (levelStr);								// Split up the levelStr so we can feed it to the getTexture() function
		for (int i = 0; i < levelNumbers.Length; i++) {
			Texture digit = getTexture (levelNumbers[i]);					// Set the texture to the next character
			float digitX = (0 + (img_w / (5f)) + (i * (img_w / (32f))) + ((img_w / (64f))));	// Its X position
			float digitY = (0 + (img_h / (2.89f)));							// Its Y position
			float digitWidth = (img_w * .06875f * .75f * .6f);				// Its width
			float digitHeight = (img_h * .2f * .5f * .6f);					// Its height
			Rect digitRect = new Rect (digitX, digitY, digitWidth, digitHeight);// Create the rectangle for the texture to fit in
			if (digit != null) {
				GUI.DrawTexture (digitRect, digit, ScaleMode.ScaleToFit);	// Draw the current texture
			}
		}
		
		float loadX3 = (0 + (img_w * 1f/2f));								// Resume's X position
		float loadY3 = (0 + (img_h / (1.15f)));								// Resume's Y position
		float loadWidth3 = (img_w * .2f);									// Resume's width
		// At 1080 high the Resume box is 129.6 px tall.
		float loadHeight3 = (img_h * .12f);									// Resume's height
		Rect menuRect = new Rect (loadX3, loadY3, loadWidth3, loadHeight3);	// Create the rectangle for Resume to fit in
		if (!backSelected) {												// Draw the Resume button
			GUI.DrawTexture (menuRect, resume, ScaleMode.ScaleToFit);		// Draw the resume button
		} else {
			GUI.DrawTexture (menuRect, resumeOver, ScaleMode.ScaleToFit);	// Draw the highlighted resume button
		}
	}
	
	
	/// <summary>
	/// Any character other than a digit, '/' or '-' returns null.
	/// </summary>
	Texture getTexture(char index){					// Get the proper texture based on the character
		switch(index){
		case '0':
			return zero;
		case '1':
			return one;
		case '2':
			return two;
		case '3':
			return three;
		case '4':
			return four;
		case '5':
			return five;
		case '6':
			return six;
		case '7':
			return seven;
		case '8':
			return eight;
		case '9':
			return nine;
		case '/':
			return slash;
		case '-':
			return dash;
		}
		return null;
	}
	
	/// <summary>
	/// "none" and any unknown name return null, so no medal is drawn.
	/// </summary>
	Texture getTexture(string index){				// Get the texture for the medal earned
		switch(index){
		case "gold":
			return Gold;
		case "silver":
			return Silver;
		case "bronze":
			return Bronze;
		}
		return null;
	}
}
