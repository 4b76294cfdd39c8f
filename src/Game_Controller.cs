/*
 * Runs one level: progress, the pause menu, the end-of-level screen and the HUD. Start caches the
 * player and tagged level objects and reads saved progress from PlayerPrefs; it disables the
 * component if the player or LevelEnd is missing. Each Update tunes quality from measured FPS,
 * reads the player's pickup count, handles reset and pause input, and moves the menu selection
 * while paused. LevelEnded, called from outside, records the medal and progress and sets
 * levelEnded, which forces the pause branch so the end screen takes over. OnGUI draws whichever of
 * HUD, pause menu or end screen matches the paused and levelEnded flags.
 */
using UnityEngine;

public class Game_Controller : ScreenManager {
	/// <summary>
	/// frameTime counts down each FPS sample window; the first window lasts 1 s, and each later one
	/// lasts interval (0.5 s).
	/// </summary>
	private float interval = 0.5f;
	private float frameTime = 1.0f;
	public Transform LevelEnd;
	public string NextLevelName;
	public int LevelNumber;
	
	public Texture pauseMenuTex;
	public Texture LevelEndTex;
	
	public Texture[] upImages;
	public Texture[] overImages;
	public Texture[] optionsImages;
	
	public Texture SliderDown;
	public Texture SliderUp;
	public GUISkin sliderSkin;
	
	public Texture Gold;
	public Texture Silver;
	public Texture Bronze;
	
	public Texture Hud;
	public Texture Complete;
	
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
	
	public GameObject levelSelect;
	private GameObject instantiatedLevelSelect;
	private bool onLevelSelect = false;
	
	private int pickupCount;
	private GameObject player;
	private GameObject[] enemies;
	private GameObject[] moveables;
	private GameObject[] breakables;
	private GameObject[] switches;
	private GameObject[] saws;
	private bool startButtonPushed = false;
	private bool startButtonReleased;
	private int highScore;
	/// <summary>
	/// Index of the highlighted menu row: 0 to 2 in the pause menu, 0 to 3 on the end screen.
	/// </summary>
	private int optionOver = 0;
	/// <summary>
	/// Repeat delay for a held navigation key, counted down in fixed 0.016 steps because deltaTime
	/// is zero while timeScale is 0.
	/// </summary>
	private float delay = 0.0f;
	private int LevelsCompleted;
	private string levelNum;
	private bool resetPushed;
	private bool levelEnded;
	private string pickupsString;
	private Color ambientColor;
	private float fogDensity;
	private bool Options;
	/// <summary>
	/// Latch that keeps a press which has already been acted on from also selecting a menu row;
	/// Update clears it only once no key is held.
	/// </summary>
	private bool ButtonPushedOnStart = false;
	private bool fastWindows;
	
	private int frames;
	private float medalFadeTime = 0.04f;
	private float accum;
	private string fpsThis;
	
	private int changeTime = 0;
	
	private Color externalAmbientColor;
	private bool useExternalAmbient;
	
	/// <summary>
	/// Makes the paused branch run System.GC.Collect once per pause rather than every frame.
	/// </summary>
	private bool collected = false;
	
	private int currentDisplayHS;
	private int pickupsTotal;
	
	private GameObject risingFloor;
	[HideInInspector]
	public AudioSource hoverSound;
    [HideInInspector]
    public AudioSource hoverSound2;
    [HideInInspector]
    public AudioSource selectSound;
	private GameObject pingPongTrigger;
	
	private Texture Medal;
	private string medalType;
	
	private Rect medalRect;
	private float medalFadeElapsed = 0;
	
	void Start() {
		ambientColor = RenderSettings.ambientLight;
		fogDensity = RenderSettings.fogDensity;
		
		pingPongTrigger = GameObject.Find("PingPongTrigger");
		
		player = GameObject.FindWithTag("Player");
		
		if (player == null) {
			Debug.LogError("Game_Controller.Start() " + this.name + " could not find the player.");
			enabled = false;
		}
		
		if (LevelEnd == null) {
			Debug.LogError("Game_Controller.Start() " + this.name + " has no Level End selected.");
			enabled = false;
		}
		
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		moveables = GameObject.FindGameObjectsWithTag("Moveable");
		breakables = GameObject.FindGameObjectsWithTag("Breakable");
		switches = GameObject.FindGameObjectsWithTag("Switch");
		saws = GameObject.FindGameObjectsWithTag("Saw");
		
		risingFloor = GameObject.Find("RisingFloor");
		
		LevelsCompleted = PlayerPrefs.GetInt("Levels Completed");
		levelNum = "level " + LevelNumber.ToString();
		highScore = PlayerPrefs.GetInt(levelNum);
		
		string sKey = "LevelPickups" + LevelNumber.ToString();
		
		PlayerPrefs.Save();
		
		medalRect = new Rect(0, 0, Screen.width, Screen.height);
		
		Screen.showCursor = false;
	}
	
	/// <summary>
	/// FPS is averaged from timeScale/deltaTime per frame; at timeScale 1 and deltaTime 0.02 each
	/// frame adds 50. Quality changes on the third qualifying window in a row: two slow windows
	/// raise changeTime to 1 and then 2, and a third below 50 calls DecreaseLevel and resets the
	/// count.
	/// </summary>
	public void CheckFPS () {
		if (Time.timeScale > 0.0f) {
			frameTime -= Time.deltaTime;
			frames++;
			accum += Time.timeScale / Time.deltaTime;
			
			if (frameTime <= 0f) {
				float fps = accum / frames;
				fpsThis = fps.ToString ("F2");
				
				accum = 0f;
				frames = 0;
				frameTime = interval;
				
				// Below 50 fps counts toward lowering quality and above 59 toward raising it;
				// anything between resets the count.
				// A slow window after fast ones, or a fast one after slow, starts the count again.
				if ((fps > 59f) != fastWindows) {
					changeTime = 0;
				}
				fastWindows = fps > 59f;
				if (fps < 50f) {
					if (changeTime < 2) {
						changeTime++;
					}
					else if (changeTime >= 2) {
						QualitySettings.DecreaseLevel();
						changeTime = 0;
					}
				}
				else if (fps > 59f) {
					if (changeTime < 2) {
						changeTime++;
					}
					else if (changeTime >= 2) {
						QualitySettings.IncreaseLevel();
						changeTime = 0;
					}
				}
				else {
					changeTime = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Puts cached level objects back in their starting state. The arrays are filled in Start, so
	/// this needs Start to have run. Moveables whose name is not Bucket, Boulder or Minecart are
	/// skipped, as are saws without a SawbladeMovingDown.
	/// </summary>
	public void Reset() {
		if (moveables.Length > 0) {
			foreach (GameObject gameObject in moveables) {
				switch (gameObject.name) {
				case "Bucket":
					gameObject.GetComponent<Bucket>().Reset();
					break;
					
				case "Boulder":
					gameObject.GetComponent<Boulder>().Reset();
					break;
					
				case "Minecart":
					gameObject.GetComponent<Minecart>().Reset();
					break;
				}
			}
		}
			
		if (risingFloor != null) {
			risingFloor.GetComponent<RisingFloor>().Reset();
		}
		
		if (breakables.Length > 0) {
			foreach (GameObject gameObject in breakables) {
				gameObject.GetComponent<BreakablePlatform>().Reset();
			}
		}
		
		if (switches.Length > 0) {
			foreach (GameObject gameObject in switches) {
				gameObject.GetComponent<Switch2>().Reset();
			}
		}
		
		if (saws.Length > 0) {
			foreach (GameObject gameObject in saws) {
				SawbladeMovingDown sMD = gameObject.GetComponent<SawbladeMovingDown>();
				
				if (sMD != null) {
					sMD.Reset();
				}
			}
		}
		
		if (pingPongTrigger != null) {
			pingPongTrigger.GetComponent<PingPongTrigger>().Reset();
		}
	}
	
	public void SetExternalAmbient(bool use, Color sentColor) {
		useExternalAmbient = use;
		externalAmbientColor = sentColor;
	}
	
	/// <summary>
	/// Same steps as the Start/Escape toggle in Update. paused is flipped rather than cleared, so a
	/// call while unpaused pauses the game.
	/// </summary>
	public void unPause() {
		ButtonPushedOnStart = true;
		this.Options = false;
		onLevelSelect = false;
		startButtonPushed = true;
		paused = (paused) ? false : true;
		optionOver = 0;
		collected = false;
	}
	
	void Update() {
		CheckFPS();
		
		// High score is capped at 20, the most pickups the end screen and medal thresholds allow
		// for.
		if (highScore > 20)
		{
			highScore = 20;
		}
		
		if (pickupCount > 20)
		{
			pickupCount = 20;
		}
		
		if (ButtonPushedOnStart && !Input.anyKey && !Input.GetButton("Jump") && !Input.GetButton("Start")) {
			ButtonPushedOnStart = false;
		}
		
		// Pickup count is read from the player's PickupHandler every frame; Save and LevelEnded
		// compare against this cached value.
		pickupCount = player.GetComponent<PickupHandler>().PickupCount;
		
		// Once the level has ended, paused stays true, so every later frame goes through the
		// end-screen branch below.
		if (!paused && levelEnded){
			paused = true;
		}
		
		// resetPushed makes one press of Reset respawn and reset the level only once until the
		// button is released.
		if (Input.GetButton("Reset") && resetPushed == false) {
			player.GetComponent<Respawn>().RespawnPlayer();
			player.GetComponent<SpawnLightball>().DestroyThese("Enemy");
			Reset();
			resetPushed = true;
		}
		
		if (!Input.GetButton("Reset")) {
			resetPushed = false;
		}
		
		// startButtonPushed turns Start/Escape into a single toggle per press, and setting
		// ButtonPushedOnStart keeps that same press from selecting a menu row.
		if (startButtonPushed == false && !levelEnded) {
			if (Input.GetButton("Start") || Input.GetKey(KeyCode.Escape)) {
				if (ButtonPushedOnStart == false) {
					ButtonPushedOnStart = true;
					this.Options = false;
					onLevelSelect = false;
					startButtonPushed = true;
					paused = (paused) ? false : true;
					optionOver = 0;
					collected = false;
				}
			}
		}
		
		if (startButtonPushed == true && !Input.GetButton("Start") && !Input.GetKey(KeyCode.Escape)) {
			startButtonPushed = false;
		}
		
		
		if (paused) {
			if (collected == false) {
				System.GC.Collect();
				collected = true;
			}
			
			Time.timeScale = 0.0f;
			
			player.GetComponent<MovementWithAnimation>().Paused(paused);
			player.GetComponent<SpawnLightball>().Paused(paused);
			
			if (!levelEnded) {
				if (this.Options == false && onLevelSelect == false) {
					
					// The first press moves the selection at once and sets delay to 0.25. While
					// the key is held, each frame subtracts 0.016, so the next step comes about 16
					// frames later. Releasing every direction resets delay to 0, so a new press
					// acts immediately.
					if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxis("Vertical") > 0 || Input.GetAxis("Up") == 1 || Input.GetKey(KeyCode.W)) {
						if (optionOver > 0) {
							if (delay <= 0.0f) {
								optionOver--;
								delay = 0.25f;
								hoverSound.Play ();
							}
							
							else if (delay >= 0.0f) {
								delay -= 0.016f;
							}
						}
						
						else if (optionOver <= 0) {
							optionOver = 0;
						}
					}
					
					else if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxis("Vertical") < 0 || Input.GetAxis("Up") == -1 || Input.GetKey(KeyCode.S)) {
						// Downward moves stop at row 2, the last row of the pause menu.
						if (optionOver < 2) {
							if (delay <= 0.0f) {
								if (optionOver != 2) {
									optionOver++;
									delay = 0.25f;
									hoverSound2.Play ();
								}
							}
							
							else if (delay >= 0.0f) {
								delay -= 0.016f;
							}
						}
						
						else if (optionOver > 2) {
							optionOver = 2;
						}
					}
					
					else {
						delay = 0.0f;
					}
					
					if (Input.GetKey(KeyCode.Return) || Input.GetButton("Jump")) {
						// timeScale is restored when the press is taken, so that the scene loaded
						// next, or the resumed game, does not stay frozen.
						if (ButtonPushedOnStart == false) Time.timeScale = 1.0f;
						
						// Row 1 spawns the level-select prefab; onLevelSelect then stops both this
						// menu input and the pause-menu drawing in OnGUI.
						if (optionOver == 1) {
							if (ButtonPushedOnStart == false) {
								ButtonPushedOnStart = true;
								PlayerPrefs.Save();
								instantiatedLevelSelect = (GameObject) Instantiate(levelSelect, transform.position, transform.rotation);
								onLevelSelect = true;
								selectSound.Play ();
							}
						}
						
						else if (optionOver == 0) {
							// Row 0 resumes: paused flips back to false, and the !paused branch
							// restores timeScale and unpauses the player scripts on the next
							// frame.
							if (ButtonPushedOnStart == false) {
								ButtonPushedOnStart = true;
								PlayerPrefs.Save();
								startButtonPushed = true;
								paused = (paused) ? false : true;
								optionOver = 0;
								selectSound.Play ();
							}
						}
						
						else if (optionOver == 2) {
							if (ButtonPushedOnStart == false) {
								ButtonPushedOnStart = true;
								PlayerPrefs.Save();
								startButtonPushed = true;
								Application.LoadLevel("Title");
							}
						}
					}
				}
			}
			
			else if (levelEnded) {
				
				// ScrollInt moves the displayed count one step per frame toward pickupCount; 17
				// pickups take 17 frames to count up from 0.
				if (currentDisplayHS != pickupCount) {
					currentDisplayHS = ScrollInt(currentDisplayHS, pickupCount);
				}
				
				if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxis("Vertical") > 0 || Input.GetAxis("Up") == 1 || Input.GetKey(KeyCode.W)) {
					if (optionOver > 0) {
						if (delay <= 0.0f) {
							optionOver--;
							delay = 0.25f;
						}
						
						else if (delay >= 0.0f) {
							delay -= 0.016f;
						}
					}
					
					else if (optionOver <= 0) {
						optionOver = 0;
					}
				}
				
				else if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxis("Vertical") < 0 || Input.GetAxis("Up") == -1 || Input.GetKey(KeyCode.S)) {
					// The end screen has four rows, 0 to 3.
					if (optionOver < 3) {
						if (delay <= 0.0f) {
							if (optionOver != 3) {
							optionOver++;
							delay = 0.25f;
							}
						}
						
						else if (delay >= 0.0f) {
							delay -= 0.016f;
						}
					}
					
					else if (optionOver > 3) {
						optionOver = 2;
					}
				}
				
				else {
					delay = 0.0f;
				}
				
				// A press still held from the level's last moment is ignored until every key is let go.
				if ((Input.GetKey(KeyCode.Return) || Input.GetButton("Jump")) && ButtonPushedOnStart == false) {
					Time.timeScale = 1.0f;
					
					// Row order on the end screen is 0 next level, 1 reload the current level, 2
					// the "LevelSelect" scene and 3 the "Title" scene.
					if (optionOver == 0) {
						PlayerPrefs.Save();
						Application.LoadLevel(NextLevelName);
					}
					
					else if (optionOver == 1) {
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					
					else if (optionOver == 2) {
						PlayerPrefs.Save();
						Application.LoadLevel("LevelSelect");
					}
					
					else if (optionOver == 3) {
						PlayerPrefs.Save();
						Application.LoadLevel("Title");
					}
				}
			}
		}
		
		else if (!paused) {
			// Zeroing the displayed count makes the end-screen tally start again from 0 the next
			// time it is shown.
			currentDisplayHS = 0;
			Time.timeScale = 1.0f;
			player.GetComponent<MovementWithAnimation>().Paused(paused);
			player.GetComponent<SpawnLightball>().Paused(paused);
		}
	}
	
	/// <summary>
	/// Writes the pickup count only when it beats the high score read in Start, then flushes
	/// PlayerPrefs.
	/// </summary>
	public void Save() {
		if (pickupCount > highScore) {
			PlayerPrefs.SetInt(levelNum, pickupCount);
		}
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Medals: 20 pickups give gold, 17 to 19 silver, 10 to 16 bronze, and anything lower none.
	/// LevelsCompleted rises only when it is not already past this level: with 3 stored and
	/// LevelNumber 3 it becomes 4, but replaying level 2 with 4 stored leaves it at 4.
	/// ButtonPushedOnStart is set so the press held at the finish does not pick an end-screen row.
	/// </summary>
	public void LevelEnded() {
		if (pickupCount == 20) {
			medalType = "gold";
		}
		else if (pickupCount < 20 && pickupCount >= 17) {
			medalType = "silver";
		}
		else if (pickupCount < 17 && pickupCount >= 10) {
			medalType = "bronze";
		}
		else {
			medalType = "none";
		}
		
		if (LevelsCompleted <= LevelNumber) {
			LevelsCompleted++;
		}
		
		PlayerPrefs.SetInt("Levels Completed", LevelsCompleted);
		
		if (pickupCount > highScore) {
			PlayerPrefs.SetInt(levelNum, pickupCount);
		}
		
		PlayerPrefs.Save();
		
		levelEnded = true;
		ButtonPushedOnStart = true;
	}
	
	/// <summary>
	/// Maps a digit or '/' to its texture; any other character returns null.
	/// </summary>
	Texture getTexture(char index) {
		switch(index) {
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
		}
		return null;
	}
	
	/// <summary>
	/// "none", and any other unmatched name, returns null, so no medal is drawn.
	/// </summary>
	Texture getTexture(string index) {
		switch(index) {
			case "gold":
				return Gold;
			case "silver":
				return Silver;
			case "bronze":
				return Bronze;
		}
		return null;
	}
	
	void OnGUI() {
		float sWidth = Screen.width;
        float sHeight = Screen.height;
		
		if (paused == false) {
			GUI.DrawTexture(new Rect(0, 0, sWidth * 0.16f, sHeight * 0.1422f), Hud, ScaleMode.ScaleToFit, true, 0);
			
			if (!levelEnded) {
				char[] values = Split(pickupCount);
				
				for(int i = 0; i < values.Length; i++) {
					Texture text = getTexture(values[i]);
					// Digits sit at sWidth*(2/30 + 1/50 + 1/64) plus i*sWidth/64. At a width of
					// 1280 that is about 130.9 for the first digit and 150.9 for the second.
					float startX = 0 + (sWidth / 30 * 2 + sWidth / 50 + i * (sWidth / 64) + sWidth / 64);
					float startY = 0 + sHeight / 75;
					float width = sWidth * 0.015f;
					float height = sHeight * 0.02625f;
					
					Rect valueCoords = new Rect(startX, startY, width, height);
					
					GUI.DrawTexture(valueCoords, text, ScaleMode.ScaleToFit, true, 0);
				}
				
				char[] hses = Split(highScore);
				
				for(int i = 0; i < hses.Length; i++) {
					Texture text = getTexture(hses[i]);
					float startX = 0 + (sWidth / 30 * 2 + sWidth / 50 + i * (sWidth / 64) + sWidth / 64);
					// The high-score row uses the same x layout as the pickup row above it, placed
					// lower at sHeight/19.
					float startY = 0 + sHeight / 19;
					float width = sWidth * 0.015f;
					float height = sHeight * 0.02625f;
					
					Rect valueCoords = new Rect(startX, startY, width, height);
					
					GUI.DrawTexture(valueCoords, text, ScaleMode.ScaleToFit, true, 0);
				}
				
				if (Debug.isDebugBuild) {
					GUILayout.Label ("FPS: " + fpsThis);
					GUILayout.Label ("Current Level: " + QualitySettings.currentLevel);
				}
			}
		}
		
		else if (paused) {
			float menuButtonWidth = sWidth / 8;
			float menuButtonHeight = sHeight / 4.5f;
			
			if (!levelEnded) {
				if (!onLevelSelect) {
					GUI.Box(new Rect(0, 0, sWidth, sHeight), " ");
					
					
					if (!Options) {
						int j = 0;
						
						// Row j uses upImages[0], [4] and [7] for rows 0, 1 and 2. The highlighted
						// row uses overImages at the same index. Vertical placement depends on the
						// array's Length: y = sHeight/2 - Length*sHeight/60 + j*sHeight/15.
						for (int i = 0; i < 3; i++) {
							if (optionOver != j) {
								if (i == 0) {
									GUI.DrawTexture(new Rect(sWidth / 2 - sWidth / 16, sHeight / 2 - upImages.Length * (sHeight / 30) / 2 + j * (sHeight / 15), menuButtonWidth, menuButtonHeight), upImages[j], ScaleMode.ScaleToFit, true, 0);
								}
								
								else if (i == 1) {
									GUI.DrawTexture(new Rect(sWidth / 2 - sWidth / 16, sHeight / 2 - upImages.Length * (sHeight / 30) / 2 + j * (sHeight / 15), menuButtonWidth, menuButtonHeight), upImages[j + 3], ScaleMode.ScaleToFit, true, 0);
								}
								
								else if (i == 2) {
									GUI.DrawTexture(new Rect(sWidth / 2 - sWidth / 16, sHeight / 2 - upImages.Length * (sHeight / 30) / 2 + j * (sHeight / 15), menuButtonWidth, menuButtonHeight), upImages[7], ScaleMode.ScaleToFit, true, 0);	
								}
							}
							
							else if (optionOver == j) {
								if (i == 0) {
									GUI.DrawTexture(new Rect(sWidth / 2 - sWidth / 16, sHeight / 2 - overImages.Length * (sHeight / 30) / 2 + j * (sHeight / 15), menuButtonWidth, menuButtonHeight), overImages[j], ScaleMode.ScaleToFit, true, 0);
								}
								
								else if (i == 1) {
									GUI.DrawTexture(new Rect(sWidth / 2 - sWidth / 16, sHeight / 2 - overImages.Length * (sHeight / 30) / 2 + j * (sHeight / 15), menuButtonWidth, menuButtonHeight), overImages[j + 3], ScaleMode.ScaleToFit, true, 0);
								}
								
								else if (i == 2) {
									GUI.DrawTexture(new Rect(sWidth / 2 - sWidth / 16, sHeight / 2 - overImages.Length * (sHeight / 30) / 2 + j * (sHeight / 15), menuButtonWidth, menuButtonHeight), overImages[7], ScaleMode.ScaleToFit, true, 0);	
								}
							}
							
							j++;
						}
					}
				}
			}
			
			else {
				GUI.Box(new Rect(0, 0, sWidth, sHeight), " ");
				GUI.DrawTexture(new Rect(sWidth / 2 - (sWidth * 0.5625f) / 2, 0, sWidth * 0.5625f, sHeight), LevelEndTex, ScaleMode.ScaleToFit, true, 0);
				// j runs from 2 to 5, so end-screen rows 0 to 2 use images 2 to 4 and row 3 uses
				// image 7; a row is highlighted when optionOver + 2 equals j.
				int j = 2;
				
				for (int i = 0; i < 4; i++) {
					if (optionOver + 2 != j) {
						if (j < 5) {
							GUI.DrawTexture(new Rect(sWidth / 2 - sWidth / 16, sHeight / 3 - upImages.Length * (sHeight / 30) / 2 + j * (sHeight / 15), menuButtonWidth, menuButtonHeight), upImages[j], ScaleMode.ScaleToFit, true, 0);
						}
						
						else {
							GUI.DrawTexture(new Rect(sWidth / 2 - sWidth / 16, sHeight / 3 - upImages.Length * (sHeight / 30) / 2 + j * (sHeight / 15), menuButtonWidth, menuButtonHeight), upImages[7], ScaleMode.ScaleToFit, true, 0);	
						}
					}
					
					else if (optionOver + 2 == j) {
						if (j < 5) {
							GUI.DrawTexture(new Rect(sWidth / 2 - sWidth / 16, sHeight / 3 - upImages.Length * (sHeight / 30) / 2 + j * (sHeight / 15), menuButtonWidth, menuButtonHeight), overImages[j], ScaleMode.ScaleToFit, true, 0);
						}
						
						else {
							GUI.DrawTexture(new Rect(sWidth / 2 - sWidth / 16, sHeight / 3 - upImages.Length * (sHeight / 30) / 2 + j * (sHeight / 15), menuButtonWidth, menuButtonHeight), overImages[7], ScaleMode.ScaleToFit, true, 0);	
						}
					}
					
					j++;
				}
				
				string strDisplayHS = currentDisplayHS.ToString();
				string hStringMark = strDisplayHS + " / 20";
				
				char[] values = Split(hStringMark);
				
				for(int i = 0; i < values.Length; i++) {
					Texture text = getTexture(values[i]);
					
					// Characters without a texture are skipped, but their index still moves the x
					// position, so they leave a gap.
					if (text != null) {
						float startX = 0 + sWidth / 2.75f + (0 + (i * (sWidth / 40) + sWidth / 32) + sWidth / 64);
						float startY = sHeight * 0.8f - sHeight / 32;
						menuButtonWidth = sWidth * 0.03f;
						menuButtonHeight = sHeight * 0.0525f;
						
						Rect valueCoords = new Rect(startX, startY, menuButtonWidth, menuButtonHeight);
						
						GUI.DrawTexture(valueCoords, text, ScaleMode.ScaleToFit, true, 0);
					}
				}
				
				float completeX = 0 + sWidth / 2.75f;
				float completeY = 0 + sHeight / 4;
				float completeWidth = sWidth * 0.625f / 2.5f;
				float completeHeight = sHeight * 0.1433f / 2.5f;
				
				Rect completeWord = new Rect(completeX, completeY, completeWidth, completeHeight);
				
				GUI.DrawTexture(completeWord, Complete, ScaleMode.ScaleToFit, true, 0);
				
				float shardX = 0 + (sWidth / 2.775f);
				float shardY = sHeight * 0.8f - sHeight / 32;
				float shardWidth = sWidth * 0.0225f * 2;
				float shardHeight = sHeight * 0.0525f;
				
				Rect shard = new Rect(shardX, shardY, shardWidth, shardHeight);
				
				GUI.DrawTexture(shard, shardImage, ScaleMode.ScaleToFit, true, 0);
				
				Medal = getTexture(medalType);
				
				if (Medal != null) {
					float medalX = sWidth - (sWidth / 2.25f);
					float medalY = sHeight - (sHeight / 2.5f);
					float medalWidth = sWidth / 6;
					float medalHeight = sHeight / 6;
					
					Rect newMedalRect = new Rect(medalX, medalY, medalWidth, medalHeight);
					
					// medalRect starts as the full screen (set in Start) and eases toward the
					// target corner rect on each OnGUI call.
					medalRect = changeRect(medalRect, newMedalRect);
					
					// Alpha grows by 0.001/0.04 per call, reaching full opacity after 40 OnGUI
					// calls.
					if (medalFadeElapsed < medalFadeTime) {
						medalFadeElapsed += 0.001f;
					}
					
					GUI.color = new Color(1, 1, 1, 0.0f + (medalFadeElapsed / medalFadeTime));
					
					GUI.DrawTexture(medalRect, Medal, ScaleMode.ScaleToFit, true, 0);
				}
			}
		}
	}
	
	/// <summary>
	/// Eases position and size separately through changePoint. For example, a target x of about 711
	/// at width 1280 moves x from 0 to roughly 42.7 on the first call.
	/// </summary>
	Rect changeRect(Rect changeThis, Rect target) {
		if (changeThis != target) {
			float cThisX = changeThis.x;
			float cThisY = changeThis.y;
			float cThisWidth = changeThis.width;
			float cThisHeight = changeThis.height;
			
			float targetX = target.x;
			float targetY = target.y;
			float targetWidth = target.width;
			float targetHeight = target.height;
			
			Vector2 changeThisPos = new Vector2(cThisX, cThisY);
			Vector2 changeThisSize = new Vector2(cThisWidth, cThisHeight);
			
			Vector2 targetPos = new Vector2(targetX, targetY);
			Vector2 targetSize = new Vector2(targetWidth, targetHeight);
			
			changeThisPos = changePoint(changeThisPos, targetPos);
			changeThisSize = changePoint(changeThisSize, targetSize);
			
			Rect returnRect = new Rect(changeThisPos.x, changeThisPos.y, changeThisSize.x, changeThisSize.y);
			
			return returnRect;
		}
		
		return target;
	}
	
	Vector2 changePoint(Vector2 changeThis, Vector2 target) {
		if (changeThis != target) {
			Vector2 magnitudeAdjust = target - changeThis;
			// Closes 6% of the remaining gap per call and snaps to the target once the gap is
			// under 0.01, so the easing finishes instead of creeping forever.
			if (magnitudeAdjust.magnitude < 0.01f) { return target; }
			float x = changeThis.x + (magnitudeAdjust.x * 0.06f);
			float y = changeThis.y + (magnitudeAdjust.y * 0.06f);
			
			Vector2 returnV = new Vector2(x, y);
			
			return returnV;
		}
		
		return target;
	}
	
	/// <summary>
	/// Steps one unit toward the target per call and returns the target once they match.
	/// </summary>
	int ScrollInt(int currentInt, int targetInt) {
		if (currentInt != targetInt) {
			int returnInt = currentInt;
			
			if (currentInt > targetInt) {
				returnInt -= 1;
			}

			else if (currentInt < targetInt) {
				returnInt += 1;
			}
			
			return returnInt;
		}
		
		return targetInt;
	}
}
