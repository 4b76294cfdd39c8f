using UnityEngine;
/// <summary>
/// The "Press B" prompt. Whoever makes it sets target, and the prompt stays over that object. Its
/// GUITexture is faded in and out by the same caller.
/// </summary>
public class ButtonCallout : MonoBehaviour {
public Transform target;
	void Update () 
	{
		if (target != null)
			transform.position = target.position + Vector3.up * 2;
	}
}
