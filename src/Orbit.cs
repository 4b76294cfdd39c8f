/*
 * Circles the world origin about the up axis, speed degrees per frame.
 */
using UnityEngine;

public class Orbit : MonoBehaviour {
	
	public float speed;
	
	void Start () {
	
	}
	
	void Update () {
		transform.RotateAround(Vector3.zero, Vector3.up, speed);
	}
}
