using UnityEngine;
/// <summary>
/// Puts an icon above the players head.
/// </summary>
public class PlayerMarkerIcon : MonoBehaviour {
public void OnDrawGizmos () {
 	// The icon sits 2.65 units above the pivot, roughly over the head.
 	Gizmos.DrawIcon(new Vector3(transform.position.x, transform.position.y + 2.65f, transform.position.z),"Player_Marker.png");
	}
}
