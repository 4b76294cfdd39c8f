using UnityEngine;
/// <summary>
/// Puts an icon on respawn nodes.
/// </summary>
public class RespawnNodeIcon : MonoBehaviour {
public void OnDrawGizmos () {
 	// The icon file is looked up in the project's Gizmos folder.
 	Gizmos.DrawIcon(transform.position,"respawn node.png");
	}
}
