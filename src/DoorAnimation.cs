/*
 * Has empty Start and Update, so it acts on nothing.
 */
using UnityEngine;

public class DoorAnimation : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
