/*
 * After the player first enters this trigger, each frame pushes the angler model along x with its
 * light on; five seconds later the model and this object are destroyed.
 */
using UnityEngine;

public class AnglerReveil : Base {
	public GameObject AnglerModel;
	public Light light;
	private bool Active = true;
	bool Triggered;
	Color AmbientPreset;
	float timePassed;
	bool colorDown;
	Game_Controller controller;
	float hSliderValue;
	// Use this for initialization
	void Start () {
	
	light.enabled = false;
	AmbientPreset = RenderSettings.ambientLight;
	controller = GameObject.FindWithTag("GameController").GetComponent<Game_Controller>();
	hSliderValue = PlayerPrefs.GetFloat("hSliderValue");
	}
	
	// Update is called once per frame
	void Update () {
	if (Active && Triggered)
	{
	// The step is 1.5 units per frame, not per second, so at 60 fps the model travels 90 units
	// each second.
	AnglerModel.transform.position = new Vector3(AnglerModel.transform.position.x + 1.5f, AnglerModel.transform.position.y, AnglerModel.transform.position.z);
	light.enabled = true;
	timePassed += Time.deltaTime;
	if (timePassed > 5f)
	{
		Destroy(AnglerModel);
		Destroy(gameObject);
	}
	}
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player" && Triggered == false)
		{
			Triggered = true;
		}
	}
}
