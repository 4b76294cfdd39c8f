/*
 * Cross-fades the clips of the shadow's animation each frame, chosen from the state flags of the
 * Shadow component on parent.
 */
using UnityEngine;

public class ShadowAnimation : MonoBehaviour {

	public GameObject parent;
	private string AnimationName;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// The first true flag in this order picks the clip, and each check looks up the Shadow
		// component again.
		if(parent.GetComponent<Shadow>().idle)
		{
			animation.CrossFade("idle");
		}
		else if(parent.GetComponent<Shadow>().diagonalup)
		{
			animation.CrossFade("diagonalup");
		}
		else if(parent.GetComponent<Shadow>().horizontal)
		{
			animation.CrossFade("horizontal");
		}
		else if(parent.GetComponent<Shadow>().diagonaldown)
		{
			animation.CrossFade("diagonaldown");
		}
		else if(parent.GetComponent<Shadow>().down)
		{
			animation.CrossFade("down");
		}
	}
}
