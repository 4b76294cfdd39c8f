/*
 * Each frame, reads the state flags on the parent's ShamblerMovement and cross-fades this object's
 * animation to the clip matching the first flag set.
 */
using UnityEngine;

public class ShamblerAnimation : MonoBehaviour {
	public GameObject parent;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Checked in fixed order, so walk outranks charge, notice, bite and idle; with no flag
		// set, the current clip keeps playing.
		if (parent.GetComponent<ShamblerMovement> ().walk == true) {
			animation.CrossFade ("walk");
		} else if (parent.GetComponent<ShamblerMovement> ().charge == true) {
			animation.CrossFade ("charge");
		} else if (parent.GetComponent<ShamblerMovement> ().notice == true) {
			animation.CrossFade ("notice");
		} else if (parent.GetComponent<ShamblerMovement> ().bite == true) {
			animation.CrossFade ("bite");
		} else if (parent.GetComponent<ShamblerMovement> ().idle == true) {
			animation.CrossFade ("idle");
		}
	}
}
