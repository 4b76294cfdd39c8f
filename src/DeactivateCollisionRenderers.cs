/*
 * Hides the renderer of each direct child when the scene starts.
 */
using UnityEngine;

public class DeactivateCollisionRenderers : MonoBehaviour {
	// Use this for initialization
	void Start () {
	foreach (Transform child in transform)
		{
		child.gameObject.renderer.enabled = false;
		}
	}
}
