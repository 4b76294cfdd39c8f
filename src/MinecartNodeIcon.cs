using UnityEngine;
/// <summary>
/// Puts an icon on the minecart node.
/// </summary>
public class MinecartNodeIcon : MonoBehaviour {
public void OnDrawGizmos () {
 	// The icon file is looked up in the project's Gizmos folder.
 	Gizmos.DrawIcon(transform.position,"minecart_node.png");
	}
}
