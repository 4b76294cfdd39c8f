/*
 * Runs a level-select screen: it fades in from a full-screen overlay, lets the player step through
 * unlocked level thumbnails or move down to a home button, then fades out and either loads the
 * chosen scene or spawns the title prefab. Update handles input and timers, and OnGUI draws
 * everything each frame from the shared state (levelOver, the two fade timers, backSelected). A
 * level change is split into a cover phase, an index change and a reveal phase, so the thumbnail
 * switches only while the splash image hides it. High scores are read once in Start and then drive
 * the score counter and the medal.
 */
using UnityEngine;

public class LevelSelect2 : ScreenManager {
	public float holdTime = 5f;							// Stay on screen for X amount of time before fadeing
	public float fadeTime = 2f;							// When fading in/out, take X amount of time
	public GameObject title;							// The title screen prefab
	public Texture[] levels;							// The thumbnail image of each level
	public Texture splashImg;							// Naming variable for the splash image
	public Texture block;								// Naming variable for blocking the view of the monkey at the end
	public Texture level;								// The "Level" sign Image
	public Texture home;								// The "HOME" Image
	public Texture homeOver;							// The "HOME"(orange) Image
	public Texture leftArrow;							// The left arrow over the level image
	public Texture rightArrow;							// The right arrow over the level image
	public Texture rightArrowUnavail;					// The right arrow (grey) over the level image
	private float fadeElapsed;							// When fading in/out, see how much time they've been fading
	

	public Texture Gold;
	public Texture Silver;
	public Texture Bronze;

	
	/// <summary>
	/// Kept between 0 and LevelsCompleted by the arrow guards in Update, and used as an index into
	/// levels, highScores and loadLevel.
	/// </summary>
	private int levelOver = 0;							// What level is the user hovering over?
	/// <summary>
	/// Counts down only while a direction is held and no level fade is running, and is reset to 0
	/// once no direction is held, so a fresh press acts at once.
	/// </summary>
	private float delay = 0f;							// Wait some time before repeating actions
	private bool fade = false;							// Should we fade in/out or not
	/// <summary>
	/// Highest index the right arrow can reach; a missing PlayerPrefs key reads as 0, which locks
	/// the player to the first level.
	/// </summary>
	private int LevelsCompleted;
	/// <summary>
	/// True only during the opening fade-in, while fadeElapsed counts down from fadeTime to 0.
	/// </summary>
	private bool started = true;

	public string[] loadLevel;							// The names of different levels
	bool backSelected = false;							// Determines if the user is selecting the back button or not
	/// <summary>
	/// Set when a key is already down as the screen starts, and cleared only once every key and
	/// button is released, so confirm can't fire from that held press.
	/// </summary>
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

	/// <summary>
	/// A level fade runs in two phases: levelFadeElapsed rises to levelFadeTime while the splash
	/// covers the thumbnail, levelOver changes, then it falls back to 0 to reveal the new
	/// thumbnail.
	/// </summary>
	float levelFadeTime = .25f;
	float levelFadeElapsed;
	bool levelFadeIn = true;
	bool levelFade;
	bool increaseLevel = true;

	/// <summary>
	/// One entry per level, read from the keys "level 0" through "level 9"; missing keys give 0.
	/// </summary>
	int[] highScores = new int[10];

	Texture Medal;
	string medalType;

	public AudioSource hoverSound;
	public AudioSource hoverSound2;
	public AudioSource selectSound;

	// Use this for initialization
	void Start () {
		started = true;
		// Starting at fadeTime makes the block overlay fully opaque on the first frame.
		fadeElapsed = fadeTime;					// Fade In
		LevelsCompleted = PlayerPrefs.GetInt("Levels Completed");
		if (Input.anyKey || Input.GetButton("Jump") || Input.GetButton("Start")) {
			buttonPushedOnStart = true;
		}

		Screen.showCursor = false;

		float screen_height = Screen.height;
		float screen_width = Screen.width;
		
		for(int i=0; i<10; i++){
			string tempKey = "level " + i;
			highScores[i] = PlayerPrefs.GetInt(tempKey);
		}
		currentDisplayHS = highScores[0];
	}
	
	// Update is called once per frame
	void Update () {
		if (buttonPushedOnStart) {
			if (!Input.anyKey && !Input.GetButton("Jump") && !Input.GetButton("Start")) {
				buttonPushedOnStart = false;
			}
		}
		if (!fade) {
			// Fade-in: fadeElapsed drops by the frame time until it reaches 0, which clears the
			// overlay.
			if (started) {
				if(fadeElapsed > 0){  
					fadeElapsed -= Time.deltaTime; 
				} else if(fadeElapsed <= 0){ 
					fadeElapsed = 0;
					started = false;//Should we stop the fading in/out
				}
			}
			if (levelFade) {
				if (levelFadeIn) {
					if (levelFadeElapsed < levelFadeTime) {
						levelFadeElapsed += Time.deltaTime;
					} else if (levelFadeElapsed >= levelFadeTime) {
						// The index changes only at the peak of the cover phase, while the splash
						// is fully opaque.
						if (increaseLevel) {
							levelOver++;
						}
						else {
							levelOver--;
						}
						levelFadeIn = false;
					}		
				}
				else if(levelFadeElapsed > 0){  
					levelFadeElapsed -= Time.deltaTime;	
				}
				else if(levelFadeElapsed <= 0){ 
					levelFadeIn = true;
					levelFade = false;
				}
			}	// End Fade in/out
			if (Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Horizontal") > 0 || Input.GetKey(KeyCode.D)) {
				// Checked before the fade starts, and a new fade can't begin until the current one
				// ends, so levelOver can reach LevelsCompleted but not pass it.
				if (levelOver < LevelsCompleted) {
					if (!levelFade) {
						if (delay <= 0) {
							if (levelOver != LevelsCompleted) {
								levelFade = true;
								increaseLevel = true;
								delay = .25f;
								hoverSound.Play();
							}
						} else if (delay >= 0) {
							delay -= Time.deltaTime;
						}
					} else {
						if (levelOver > LevelsCompleted) {
							levelOver = 1;
						}
					}
					if (backSelected) {
						backSelected = false;				
					}
				}
			}
			else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Horizontal") < 0 || Input.GetKey(KeyCode.A)) {
				if (levelOver > 0) {
					if (!levelFade) {
						if (delay <= 0) {
							levelFade = true;
							increaseLevel = false;
							delay = .25f;	
							hoverSound2.Play();
						} else if (delay >= 0) {
							delay -= Time.deltaTime;
						}
					} else {
						if (levelOver <= 0) {
							levelOver = 0;
						}
					}
					if (backSelected) {
						backSelected = false;	
					}
				}
			}
			else if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxis("Vertical") < 0 || Input.GetKey(KeyCode.S)) {
				if (!backSelected) {
					backSelected = true;
					hoverSound.Play();
				}
			}
			else if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxis("Vertical") > 0 || Input.GetKey(KeyCode.W)) {
				if (backSelected) {
					backSelected = false;
					hoverSound2.Play();
				}
			}
			else {
				delay = 0f;
			}
			// When confirm is accepted, fade is set and this whole input branch is skipped on
			// later frames, so the choice of level or home is locked in.
			if (Input.GetKey(KeyCode.Return) || Input.GetButton("Jump") || Input.GetButton("Start")) {
				if(!buttonPushedOnStart){
					selectSound.Play ();
					fade = true;							// Starts fading out based on Space/Enter
				}
			}
			// The shown score moves one step per frame toward the hovered level's score instead of
			// jumping to it.
			if(currentDisplayHS != highScores[levelOver]){
				currentDisplayHS = ScrollInt(currentDisplayHS, highScores[levelOver]);
			}
		} else { if (fade) {
			// holdTime is never reset, so the hold delay applies only once per instance; the
			// overlay starts to darken after it runs out.
			if (holdTime > 0) {								// Hold the current screen before fadeing
				holdTime -= Time.deltaTime;
			}
			if (holdTime <= 0) {
				fadeElapsed += Time.deltaTime;
			}
			if (fadeElapsed >= fadeTime) {
				if(!backSelected){
					Application.LoadLevel(loadLevel[levelOver]);
				} else {
					// Destroy takes effect at the end of the frame, so the null check stops a
					// second title being spawned if Update runs again before then.
					if(backSelected && instantiatedTitle == null){
						instantiatedTitle = Instantiate(title, Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
						Destroy (gameObject);
					}
				}
			}
		}
		}
	}

	/// <summary>
	/// Returns currentInt moved one unit toward targetInt, or targetInt once they match; for
	/// example, 12 toward 15 gives 13, 14, then 15 over three calls.
	/// </summary>
	int ScrollInt(int currentInt, int targetInt){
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
	/// Moves changeThis toward target by Time.deltaTime*speed and clamps it so it can't overshoot;
	/// for example, 0.99 toward 1 at speed 2 with a 0.016 frame gives 1, not 1.022.
	/// </summary>
	float ChangeFloat(float changeThis, float target, float speed){
		if(changeThis != target){
			float returnValue = changeThis;
			if(changeThis > target){
				returnValue-=Time.deltaTime*speed;
				if(returnValue <= target){
					returnValue = target;
				}
			}else if(changeThis < target){
				returnValue+=Time.deltaTime*speed;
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
		Rect Load = new Rect(0, 0, img_w, img_h);
		GUI.DrawTexture (Load, splashImg, ScaleMode.ScaleToFit);
		GUI.color = Color.white;
		// Draws the thumbnail, then the splash on top with alpha levelFadeElapsed/levelFadeTime,
		// so at the peak of a level fade (alpha 1) only the splash shows.
		GUI.DrawTexture (Load, levels [levelOver], ScaleMode.ScaleToFit);
		GUI.color = new Color (1f, 1f, 1f, 0f + levelFadeElapsed/levelFadeTime);
		GUI.DrawTexture (Load, splashImg, ScaleMode.ScaleToFit);
		GUI.color = Color.white;
		float loadX = (0 + (img_w / (15f)));
		float loadY = (0 + (img_h / (2.25f)));
		float loadWidth = (img_w * .2f * .1125f);
		float loadHeight = (img_h * .15f * .2625f);
		Rect shardRect = new Rect (loadX, loadY, loadWidth, loadHeight);
		GUI.DrawTexture (shardRect, shardImage, ScaleMode.ScaleToFit);
		
		// Produces text such as "7/20". Each character is drawn left to right in slots img_w/64
		// apart, starting at img_w/15 + img_w/32; on a 1280-wide screen that is about 125 + 20*i
		// pixels.
		string stringHSValue = currentDisplayHS.ToString ();
		string tempString = stringHSValue + "/20";
		char[] HSvalues = Split (tempString);
		for (int i = 0; i < HSvalues.Length; i++) {
			Texture digit = getTexture (HSvalues[i]);
			float loadX1 = (0 + (img_w / (15f)) + (i * (img_w / (64f))) + ((img_w / (32f))));
			float loadY1 = (0 + (img_h / (2.225f)));
			float loadWidth1 = (img_w * .2f * .075f);
			float loadHeight1 = (img_h * .15f * .175f);
			Rect digitRect = new Rect (loadX1, loadY1, loadWidth1, loadHeight1);
			// Characters with no texture are skipped, but their slot is still used.
			if (digit != null) {
				GUI.DrawTexture (digitRect, digit, ScaleMode.ScaleToFit);
			}
		}

		// Medal tiers are 20 or more for gold, 17 to 19 for silver and 10 to 16 for bronze; for
		// example, 18 gives silver. Below 10, "none" maps to a null texture and no medal is drawn.
		if (highScores [levelOver] >= 20) {
			medalType = "gold";
		} else if (highScores [levelOver] < 20 && highScores [levelOver] >= 17) {
			medalType = "silver";
		} else if (highScores [levelOver] < 17 && highScores [levelOver] >= 10) {
			medalType = "bronze";
		} else {
			medalType = "none";
		}
		
		Medal = getTexture (medalType);
		if (Medal != null) {
			float pauseX = (img_w / (6f));
			float pauseY = (img_h / (2.15f));
			float pauseWidth = (img_w / (10f));
			Rect pauseRect = new Rect (pauseX, pauseY, pauseWidth, pauseWidth);
			GUI.DrawTexture (pauseRect, Medal, ScaleMode.ScaleToFit);
		}


		float loadX2 = (0 + (img_w / (15f)));
		float loadY2 = (0 + (img_h / (3f)));
		float loadWidth2 = (img_w * .128125f);
		float loadHeight2 = (img_h * .15f * .622f);
		Rect level_rect = new Rect (loadX2, loadY2, loadWidth2, loadHeight2);
		GUI.DrawTexture (level_rect, level, ScaleMode.ScaleToFit);
		string levelStr = null;
		// Labels exist only for indexes 0 to 9; any other levelOver leaves levelStr null.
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
		char[] levelNumbers = Split (levelStr);
		for (int i = 0; i < levelNumbers.Length; i++) {
			Texture digit = getTexture (levelNumbers[i]);
			float digitX = (0 + (img_w / (5f)) + (i * (img_w / (32f))) + ((img_w / (64f))));
			float digitY = (0 + (img_h / (2.89f)));
			float digitWidth = (img_w * .06875f * .75f * .6f);
			float digitHeight = (img_h * .2f * .5f * .6f);
			Rect digitRect = new Rect (digitX, digitY, digitWidth, digitHeight);
			if (digit != null) {
				GUI.DrawTexture (digitRect, digit, ScaleMode.ScaleToFit);
			}
		}
		
		float loadX3 = (0 + (img_w * 1f/2f));
		float loadY3 = (0 + (img_h / (1.15f)));
		float loadWidth3 = (img_w * .2f);
		float loadHeight3 = (img_h * .15f * .8f);
		Rect menuRect = new Rect (loadX3, loadY3, loadWidth3, loadHeight3);
		if (!backSelected) {
			GUI.DrawTexture (menuRect, home, ScaleMode.ScaleToFit);
		} else {
			GUI.DrawTexture (menuRect, homeOver, ScaleMode.ScaleToFit);
		}
		
		// The same overlay serves both fades: alpha 1 at start, down to 0 during the fade-in, and
		// back up to 1 before the scene load or the title spawn.
		GUI.color = new Color (1f, 1f, 1f, 0f + fadeElapsed/fadeTime);//Determines the level's alpha in intervals 1/255
		GUI.DrawTexture (new Rect (0, 0, 20000, 20000), block, ScaleMode.ScaleToFit);
	}


	/// <summary>
	/// Maps digit characters, '/' and '-' to their textures, and returns null for any other
	/// character, so callers must check the result.
	/// </summary>
	Texture getTexture(char index){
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
	/// Maps a medal name to its texture; any other name, such as "none", returns null.
	/// </summary>
	Texture getTexture(string index){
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
