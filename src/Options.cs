/*
 * Runs an options menu of three stacked entries: toggle fullscreen, clear saved PlayerPrefs behind
 * a yes/no confirm, and return to the title. Update moves the highlight in optionOver from keys
 * and axes and acts on a selection. OnGUI draws either the list or, when clearScreen is set, the
 * confirm pair. A full-screen block texture with alpha fadeElapsed2/fadeTime2 fades the menu in on
 * start and out on leaving, after which the title prefab replaces this object.
 */
using UnityEngine;

public class Options : MonoBehaviour {
	public GameObject title;
	public Texture block;
	public Texture[] upImages;
	public Texture[] overImages;
	public Texture on;
	public Texture off;
	public Texture yesOver;
	public Texture noOver;
	public Texture yesUp;
	public Texture noUp;
	public Texture confirm;
	public float holdTime = 5;
	public float fadeTime = 25;
	private float fadeElapsed = 0;
	private float fadeElapsed2 = 0;
	private float fadeTime2 = 25;
	/// <summary>
	/// Blocks selection while a key held from the previous screen or the last selection stays down;
	/// cleared only once no key, Jump or Start is pressed.
	/// </summary>
	private bool buttonPushedOnStart = false;
	private int optionOver = 0;
	private bool started = true;
	private GameObject instantiatedTitle;
	private float delay = 0;
	private bool fade = false;
	private bool clearScreen = false;
	public AudioSource hoverSound;
	public AudioSource hoverSound2;
	public AudioSource selectSound;
	
	void Start () {
		fadeTime2 = fadeTime;
		if (Input.anyKey||Input.GetButton("Jump")||Input.GetButton("Start")) {
			buttonPushedOnStart = true;
		}
		Screen.showCursor = false;
		// Starting at fadeTime2 makes the overlay opaque on the first frame, so the menu fades in
		// from black.
		fadeElapsed2 = fadeTime2;
		started = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (buttonPushedOnStart&&!Input.anyKey&&!Input.GetButton("Jump")&&!Input.GetButton("Start")) {
			buttonPushedOnStart = false;
		}
		if (fade==false) {
			if (clearScreen==false) {
				if (started) {
					if (fadeElapsed2>0) {
						fadeElapsed2-=Time.deltaTime;
					}
					else if (fadeElapsed2<=0) {
						fadeElapsed2 = 0;
						started = false;
					}
				}
				if (Input.GetKey(KeyCode.UpArrow)||Input.GetAxis("Vertical")>0||Input.GetAxis("Up")==1||Input.GetKey(KeyCode.W)) {
					if (optionOver>0) {
						// A fresh press moves at once; while held, delay drops a fixed 0.016 per
						// frame, so after 0.25 the next move comes about 16 frames later.
						if (delay<=0) {
							optionOver--;
							delay = 0.25f;
							hoverSound.Play();
						}
						else if (delay>=0) {
							delay-=0.016f;
						}
					}
					else if (optionOver<=0) {
						optionOver = 0;
					}
				}
				else if (Input.GetKey(KeyCode.DownArrow)||Input.GetAxis("Vertical")<0||Input.GetAxis("Up")==-1||Input.GetKey(KeyCode.S)) {
					if (optionOver<2) {
						if (delay<=0) {
							if (optionOver!=2) {
								optionOver++;
								delay = 0.25f;
								hoverSound2.Play();
							}
						}
						else if (delay>=0) {
							delay-=0.016f;
						}
					}
					else if (optionOver>2) {
						optionOver = 2;
					}
				}
				else {
					delay = 0;
				}
				if (Input.GetKey(KeyCode.Return)||Input.GetButton("Jump")) {
					if (!buttonPushedOnStart) {
						selectSound.Play();
						// The latch keeps one held press from toggling fullscreen again every
						// frame.
						if (optionOver==0) {
							buttonPushedOnStart = true;
							bool toggle = Screen.fullScreen;
							toggle = (toggle==true)?(false):(true);
							Debug.Log(toggle);
							Screen.fullScreen=toggle;
						}
						else if (optionOver==1) {
							// Opens the confirm screen with No (1) highlighted.
							buttonPushedOnStart = true;
							optionOver = 1;
							clearScreen = true;
						}
						else if (optionOver==2) {
							fade = true;
						}
					}
				}
			}
			else if (clearScreen==true) {
				if (Input.GetKey(KeyCode.LeftArrow)||Input.GetKey(KeyCode.A)||Input.GetAxis("Horizontal")<0) {
					// Here the highlight only moves between Yes (0) and No (1), with a 0.1 s
					// repeat timed by Time.deltaTime.
					if (optionOver==1) {
						if (delay<=0) {
							optionOver--;
							delay = 0.1f;
							hoverSound.Play();
						}
						else if (delay>=0) {
							delay-=Time.deltaTime;
						}
					}
				}
				else if (Input.GetKey(KeyCode.RightArrow)||Input.GetKey(KeyCode.D)||Input.GetAxis("Horizontal")>0) {
					if (optionOver==0) {
						if (delay<=0) {
							optionOver++;
							delay = 0.1f;
							hoverSound2.Play();
						}
						else if (delay>=0) {
							delay-=Time.deltaTime;
						}
					}
				}
				else {
					delay = 0;
				}
				if (Input.GetKey(KeyCode.Return)||Input.GetButton("Jump")) {
					if (!buttonPushedOnStart) {
						// Yes deletes every PlayerPrefs key; both answers return to the list with
						// entry 0 highlighted.
						if (optionOver==0) {
							selectSound.Play();
							buttonPushedOnStart = true;
							Debug.Log("clear");
							PlayerPrefs.DeleteAll();
							optionOver = 0;
							clearScreen = false;
						}
						else if (optionOver==1) {
							selectSound.Play();
							buttonPushedOnStart = true;
							Debug.Log("not");
							optionOver = 0;
							clearScreen = false;
						}
					}
				}
			}
		}
		else if (fade==true) {
			// After holdTime runs out, fadeElapsed2 climbs from its current value to fadeTime2, so
			// leaving mid fade-in shortens the fade-out.
			if (holdTime>0) {
				holdTime-=Time.deltaTime;
			}
			if (holdTime<=0) {
				fadeElapsed2+=Time.deltaTime;
			}
			if (fadeElapsed2>=fadeTime2) {
				// The null check keeps a second title from spawning before Destroy takes effect at
				// frame end.
				if (instantiatedTitle==null) {
					instantiatedTitle = (GameObject)Instantiate(title,Camera.main.transform.position,Camera.main.transform.rotation);
					Destroy(gameObject);
				}
			}
		}
	}
	
	void OnGUI () {
		float width = Screen.width;
		float height = Screen.height;
		float newWidth = width/8;
		float newHeight = height/4.5f;
		GUI.color = Color.white;
		if (clearScreen==true) {
			Rect confirm1 = new Rect((width / 2) - (width / 16), height / 3, newWidth, newHeight);
			GUI.DrawTexture(confirm1,confirm,ScaleMode.ScaleToFit);
			int i = 0;
			if (optionOver==0) {
				GUI.DrawTexture(new Rect((width / 2) - (width / 10.5f) + (i * (width / 16)), height / 3 + (height / 16), newWidth, newHeight),yesOver,ScaleMode.ScaleToFit);
				i++;
				GUI.DrawTexture(new Rect((width / 2) - (width / 10.5f) + (i * (width / 16)), height / 3 + (height / 16), newWidth, newHeight),noUp,ScaleMode.ScaleToFit);
			}
			else if (optionOver==1) {
				GUI.DrawTexture(new Rect((width / 2) - (width / 10.5f) + (i * (width / 16)), height / 3 + (height / 16), newWidth, newHeight),yesUp,ScaleMode.ScaleToFit);
				i++;
				GUI.DrawTexture(new Rect((width / 2) - (width / 10.5f) + (i * (width / 16)), height / 3 + (height / 16), newWidth, newHeight),noOver,ScaleMode.ScaleToFit);
			}
		}
		else if (clearScreen==false) {
			int i = 0;
			// Rows step height/10 from a start centred near height/4; at 1920x1080 with three
			// images the tops are 216, 324 and 432, at x 840.
			for (int f = 0; f < 3; f++) {
				if (optionOver!=i) {
					// The fullscreen on/off indicator shows beside row 0 only while row 0 is
					// highlighted.
					if (optionOver==0) {
						Rect fullScreen = new Rect(width / 2 + (width / 16), 
							height / 4 - ((upImages.Length * (height / 30)) / 2) + (0*(height/10)),
							newWidth, newHeight);
						if (Screen.fullScreen) {
							GUI.DrawTexture(fullScreen,on,ScaleMode.ScaleToFit);
						}
						else {
							GUI.DrawTexture(fullScreen,off,ScaleMode.ScaleToFit);
						}
					}
					GUI.DrawTexture(new Rect((width / 2) - (width / 16), 
						height / 4 - ((upImages.Length * (height / 30)) / 2) + (i*(height/10)),
						newWidth, newHeight),upImages[i],ScaleMode.ScaleToFit);
				}
				else if (optionOver==i) {
					GUI.DrawTexture(new Rect((width / 2) - (width / 16), 
						height / 4 - ((overImages.Length * (height / 30)) / 2) + (i*(height/10)),
						newWidth, newHeight),overImages[i],ScaleMode.ScaleToFit);
				}
				i++;
			}
		}
		// Drawn last so it covers everything: alpha 1 is black, 0 lets the menu show.
		GUI.color = new Color(1,1,1,0+(fadeElapsed2/fadeTime2));
		GUI.DrawTexture(new Rect(0,0,20000f,20000f),block,ScaleMode.ScaleToFit);
		GUI.Box(new Rect(0,0,width,height)," ");
	}
}
