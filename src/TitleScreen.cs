/*
 * Runs the main menu, a vertical list with one entry per loadLevel element: 0 starts a new game, 1
 * opens level select, 2 opens options and 3 quits. Update moves the highlight in levelOver and
 * eases each entry's pop-out offset. On a selection it runs a timed exit in which the list slides
 * left and fades. For a new game, three scene objects must also finish their idle animations and
 * the music fades out. OnGUI draws the entries from these shared offsets and timers, topped by a
 * black overlay that fades in at start and out before DoThis acts.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleScreen : MonoBehaviour {
	public GameObject levelSelect;
	public GameObject options;
	public string[] loadLevel;
	public Texture[] upImages;
	public Texture[] overImages;
	public Texture block;
	public float holdTime = 5;
	public float fadeTime = 25;
	public float moveSpeed = 100;
	private Rect screenRect = new Rect();
	private Rect cropRect = new Rect();
	private float fadeElapsed = 0;
	private float fadeElapsed2 = 0;
	private float fadeTime2 = 25;
	private int levelOver = 0;
	private float delay = 0;
	private bool fade = false;
	private bool quiting = false;
	private float offsetX;
	private float selectedoffsetX;
	private GameObject instantiatedLevel;
	private GameObject instantiatedOptions;
	private bool started = true;
	private bool buttonPushedOnStart = false;
	GameObject Kid;
	GameObject Cart;
	GameObject Hand;
	bool handCheck = false;
	bool cartCheck = false;
	bool kidCheck = false;
	private float select1;
	private float select2;
	private float select3;
	private float select4;
	public float popOutSize;
	public float popOutSpeed;
	public AudioSource hoverSound;
	public AudioSource hoverSound2;
	public AudioSource selectSound;
	AudioSource music;
	static Dictionary<string, int> levelLookup;
	// Use this for initialization
	void Start () {
		QualitySettings.IncreaseLevel();
		fadeTime2 = fadeTime;
		if (Input.anyKey||Input.GetButton("Jump")||Input.GetButton("Start")) {
			buttonPushedOnStart = true;
		}
		Screen.showCursor = false;
		// Entry 0 starts fully popped out since it is highlighted first.
		select1 = popOutSize;
		fadeElapsed2 = fadeTime2;
		started = true;
		// The scene must contain objects named Kid, Cart, Hand and MainMenuMusic; the new-game
		// exit drives their animations and volume.
		Kid = GameObject.Find("Kid");
		Cart = GameObject.Find("Cart");
		Hand = GameObject.Find("Hand");
		
		GameObject mainMenuMusic= GameObject.Find ("MainMenuMusic");
		music = mainMenuMusic.GetComponent<AudioSource>();
	}
	/// <summary>
	/// Performs the chosen action. The two prefab cases spawn the next menu at the main camera's
	/// pose and destroy this one, and the null check stops a second spawn before Destroy takes
	/// effect at frame end.
	/// </summary>
	void DoThis (string Action) {
		switch(Action) {
			case "New Game":
				Application.LoadLevel("Free Falling");
				break;
			case "Level Select":
				if (instantiatedLevel==null) {
					instantiatedLevel = (GameObject)Instantiate(levelSelect,Camera.main.transform.position,Camera.main.transform.rotation);
					Destroy(gameObject);
				}
				break;
			case "Options":
				if (instantiatedOptions==null) {
					instantiatedOptions = (GameObject)Instantiate(options,Camera.main.transform.position,Camera.main.transform.rotation);
					Destroy(gameObject);
				}
				break;
			case "Quit":
				Application.Quit();
				break;
			default:
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (buttonPushedOnStart&&!Input.anyKey&&!Input.GetButton("Jump")&&!Input.GetButton("Start")) {
			buttonPushedOnStart = false;
		}
		if (fade==false) {
			if (started) {
				if (fadeElapsed2>0) {
					fadeElapsed2-=Time.deltaTime;
				}
				else if (fadeElapsed2<=0) {
					fadeElapsed2 = 0;
					started = false;
				}
			}
			// A fresh press moves at once, then repeats every 0.25 s while held; releasing resets
			// delay to zero.
			if (Input.GetKey(KeyCode.UpArrow)||Input.GetAxis("Vertical")>0||Input.GetKey(KeyCode.W)||Input.GetAxis("Up")==1) {
				if (levelOver>0) {
					if (delay<=0) {
						levelOver--;
						delay = 0.25f;
						hoverSound.Play();
					}
					else if (delay>=0) {
						delay-=Time.deltaTime;
					}
				}
				else if (levelOver<=0) {
					levelOver = 0;
				}
			}
			else if (Input.GetKey(KeyCode.DownArrow)||Input.GetAxis("Vertical")<0||Input.GetKey(KeyCode.S)||Input.GetAxis("Up")==-1) {
				// Moving down stops at the last entry, loadLevel.Length - 1.
				if (levelOver<loadLevel.Length) {
					if (delay<=0) {
						if (levelOver!=loadLevel.Length-1) {
							levelOver++;
							delay = 0.25f;
							hoverSound2.Play();
						}
					}
					else if (delay>=0) {
						delay-=Time.deltaTime;
					}
				}
				else if (levelOver>=loadLevel.Length-1) {
					levelOver = loadLevel.Length-1;
				}
			}
			else {
				delay = 0;
			}
			// Start also selects here; the latch stops a key held from the previous screen from
			// choosing at once.
			if (Input.GetKey(KeyCode.Return)||Input.GetButton("Jump")||Input.GetButton("Start")) {
				if (!buttonPushedOnStart) {
					selectSound.Play();
					fade = true;
					if (levelOver==3) {
						quiting = true;
					}
				}
			}
		
			// The highlighted entry's offset grows toward popOutSize at popOutSpeed per second
			// while the others shrink to zero; with popOutSize 40 and popOutSpeed 200, a full pop
			// takes 0.2 s.
			if (levelOver==0) {
				if (select1<popOutSize) {
					select1+=Time.deltaTime * popOutSpeed;
				}
				else if (select1>=popOutSize) {
					select1 = popOutSize;
				}
				if (select2>0) {
					select2-=Time.deltaTime * popOutSpeed;
				}
				else if (select2<=0) {
					select2 = 0;
				}
				if (select3>0) {
					select3-=Time.deltaTime * popOutSpeed;
				}
				else if (select3<=0) {
					select3 = 0;
				}
				if (select4>0) {
					select4-=Time.deltaTime * popOutSpeed;
				}
				else if (select4<=0) {
					select4 = 0;
				}
			}
			else if (levelOver==1) {
				if (select1>0) {
					select1-=Time.deltaTime * popOutSpeed;
				}
				else if (select1<=popOutSize) {
					select1 = 0;
				}
				if (select2<popOutSize) {
					select2+=Time.deltaTime * popOutSpeed;
				}
				else if (select2>=popOutSize) {
					select2 = popOutSize;
				}
				if (select3>0) {
					select3-=Time.deltaTime * popOutSpeed;
				}
				else if (select3<=0) {
					select3 = 0;
				}
				if (select4>0) {
					select4-=Time.deltaTime * popOutSpeed;
				}
				else if (select4<=0) {
					select4 = 0;
				}
			}
			else if (levelOver==2) {
				if (select1>0) {
					select1-=Time.deltaTime * popOutSpeed;
				}
				else if (select1<=0) {
					select1 = 0;
				}
				if (select2>0) {
					select2-=Time.deltaTime * popOutSpeed;
				}
				else if (select2<=0) {
					select2 = 0;
				}
				if (select3<popOutSize) {
					select3+=Time.deltaTime * popOutSpeed;
				}
				else if (select3>=popOutSize) {
					select3 = popOutSize;
				}
				if (select4>0) {
					select4-=Time.deltaTime * popOutSpeed;
				}
				else if (select4<=0) {
					select4 = 0;
				}
			}
			else if (levelOver==3) {
				if (select1>0) {
					select1-=Time.deltaTime * popOutSpeed;
				}
				else if (select1<=0) {
					select1 = 0;
				}
				if (select2>0) {
					select2-=Time.deltaTime * popOutSpeed;
				}
				else if (select2<=0) {
					select2 = 0;
				}
				if (select3>0) {
					select3-=Time.deltaTime * popOutSpeed;
				}
				else if (select3<=0) {
					select3 = 0;
				}
				if (select4<popOutSize) {
					select4+=Time.deltaTime * popOutSpeed;
				}
				else if (select4>=popOutSize) {
					select4 = popOutSize;
				}
			}
			
		}
		else if (fade==true) {
			// During holdTime only the highlighted entry slides left at moveSpeed; the overlay
			// stays put.
			if (holdTime>0) {
				holdTime-=Time.deltaTime;
				offsetX -=Time.deltaTime * moveSpeed;
			}
			if (holdTime<=0) {
				if (levelOver == 0) {
					// PlayThis is called on all three objects every frame of this phase.
					Kid.GetComponent<DebugAnimTime>().PlayThis();
					Hand.GetComponent<DebugAnimTime>().PlayThis();
					Cart.GetComponent<DebugAnimTime>().PlayThis();
					offsetX-=Time.deltaTime * moveSpeed;
					selectedoffsetX-=Time.deltaTime * ( moveSpeed * 2 );
					fadeElapsed+=Time.deltaTime;
					// An idle clip within one frame of its end is stopped and pinned at its last
					// frame. Its flag then stays set, so the wait ends once all three have
					// finished.
					if (Kid.animation["idle"].time >= Kid.animation["idle"].length - Time.deltaTime) {
			            Kid.animation.Stop ();
			            Kid.animation["idle"].time = Kid.animation["idle"].length;
						kidCheck = true;
			        }
					if (Cart.animation["idle"].time >= Cart.animation["idle"].length - Time.deltaTime) {
			            Cart.animation.Stop ();
			            Cart.animation["idle"].time = Cart.animation["idle"].length;
						cartCheck = true;
			        }
					if (Hand.animation["idle"].time >= Hand.animation["idle"].length - Time.deltaTime) {
			            Hand.animation.Stop ();
			            Hand.animation["idle"].time = Hand.animation["idle"].length;
						handCheck = true;
			        }
					// Only then does the overlay darken, and the music drops by 1/1.5 per second,
					// reaching silence 1.5 s after starting from full volume.
					if ((kidCheck)&&(cartCheck)&&(handCheck)) {
						fadeElapsed2+=Time.deltaTime;
						if (levelOver == 0) {
							music.volume-=Time.deltaTime/1.5f;
						}
					}
				}
				else if (levelOver != 0) {
					// Other entries slide and fade at once: the rest of the list moves at twice
					// moveSpeed, e.g. 200 px/s against 100 for the highlighted entry.
					offsetX-=Time.deltaTime * moveSpeed;
					selectedoffsetX-=Time.deltaTime * ( moveSpeed * 2 );
					fadeElapsed+=Time.deltaTime;
					fadeElapsed2+=Time.deltaTime;
				}
			}
			// fadeElapsed only counts after the hold, so the exit fires fadeTime seconds after it
			// ends. A new game also needs the overlay counter to reach fadeTime, and that counter
			// only rises once the animations finish.
			if (fadeElapsed>=fadeTime) {
				if (levelOver==0) {
						if (fadeElapsed2>=fadeTime) {
							DoThis("New Game");
						}
				}
				else if (levelOver==1) {
					DoThis("Level Select");
				}
				else if (levelOver==2) {
					DoThis("Options");
				}
				else if (levelOver==3) {
					DoThis("Quit");
				}
			}
		}
	}
	
	void OnGUI () {
		float width = Screen.width;
		float height = Screen.height;
		Rect screenRect = new Rect(0,0,width,height);
		if (!quiting) {
		GUI.color = Color.white;}else{GUI.color = new Color(1,1,1,(1-(fadeElapsed/fadeTime)));}
		GUI.color = new Color(1,1,1,(1-(fadeElapsed/fadeTime)));
		int i = 0;
		for (int f = 0; f < loadLevel.Length; f++) {
			// Entries step height/6 apart from height/4 less height/25; at 1080 high the tops are
			// about 227, 407, 587 and 767, each box 28.25% by 36.4% of the screen.
			float y = 0f + ((height / 4) + (i * height / 6)) - (height/25);
			float newWidth = width * 0.2825f;
			float newHeight = height * 0.364f;
			// Unhighlighted entries ride selectedoffsetX and the highlighted one offsetX, each
			// plus its own pop-out value.
			if (levelOver != i) {
				float popSize = 0;
				switch(i) {
					case 0:
						popSize = select1;
						break;
					case 1:
						popSize = select2;
						break;
					case 2:
						popSize = select3;
						break;
					case 3:
						popSize = select4;
						break;
					default:
						break;
				}
				float x = 0f + selectedoffsetX + popSize; 
				Rect up = new Rect(x,y,newWidth,newHeight);
				// Entries fade as fadeElapsed rises: with fadeTime 25, alpha is 0.6 after 10 s.
				GUI.color = new Color(1,1,1,(1-(fadeElapsed/fadeTime)));
				GUI.DrawTexture(up,upImages[i],ScaleMode.ScaleToFit,true,0);
			}
			else if (levelOver == i) {
				float popSize = 0;
				switch(i) {
					case 0:
						popSize = select1;
						break;
					case 1:
						popSize = select2;
						break;
					case 2:
						popSize = select3;
						break;
					case 3:
						popSize = select4;
						break;
					default:
						break;
				}
				float x = 0f + offsetX + popSize; 
				Rect over = new Rect(x,y,newWidth,newHeight);
				GUI.color = new Color(1,1,1,(1-(fadeElapsed/fadeTime)));
				GUI.DrawTexture(over,overImages[i],ScaleMode.ScaleToFit,true,0);
			}
			i++;
		}
		// The overlay alpha fadeElapsed2/fadeTime2 starts at 1 (black), falls to 0 during the
		// fade-in and rises again on exit.
		GUI.color = new Color(1,1,1,0+(fadeElapsed2/fadeTime2));
		GUI.DrawTexture(new Rect(0,0,20000f,20000f),block,ScaleMode.ScaleToFit);
	}
}
