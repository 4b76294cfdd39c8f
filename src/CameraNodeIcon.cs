using UnityEngine;
/// <summary>
/// Puts an icon on the camera node.
/// </summary>
public class CameraNodeIcon : MonoBehaviour {
public void OnDrawGizmos () {
 	// The icon file is looked up in the project's Gizmos folder.
 	Gizmos.DrawIcon(transform.position,"camera node.png");
	}
}
