/*
 * Holds three hand transform slots; its Start and Update do nothing.
 */
using UnityEngine;

public class ClockAnimator : MonoBehaviour
{
	public Transform hours;
	public Transform minutes;
	public Transform seconds;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
