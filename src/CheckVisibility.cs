using UnityEngine;
/// <summary>
/// This is placed on the cow in order to determine if it is on screen or not. I don't really think theres a need to reply on this for the cow at all, since its much easier to check the distance.
/// </summary>
public class CheckVisibility : MonoBehaviour {
public bool Visible;
	void Start () {
		
	}
	/// <summary>
	/// Unity calls these when any camera, including the scene view, starts or stops rendering this
	/// object's renderer.
	/// </summary>
	void OnBecameVisible()
	{
	Visible = true;
	}
	void OnBecameInvisible()
	{
	Visible = false;
	}
}
