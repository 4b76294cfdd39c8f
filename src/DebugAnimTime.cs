/*
 * Stops the idle animation as soon as it has advanced, then plays it every frame once PlayThis is
 * called.
 */
using UnityEngine;
public class DebugAnimTime : MonoBehaviour {
bool stopped;
bool playThis;
	// Update is called once per frame
	void Update () {
	if (stopped == false && animation["idle"].time > 0)
	{
	animation.Stop();
	stopped = true;
		
	}
	if (playThis == true)
		animation.Play("idle");
	}
	public void PlayThis()
	{
	playThis = true;
	}
}
