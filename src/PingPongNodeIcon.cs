using UnityEngine;
/// <summary>
/// Puts an icon on ping pong nodes.
/// </summary>
public class PingPongNodeIcon : MonoBehaviour {
public void OnDrawGizmos () {
 	// The icon file is looked up in the project's Gizmos folder.
 	Gizmos.DrawIcon(transform.position,"ping pong node.png");
	}
}
