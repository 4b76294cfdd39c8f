/*
 * Each frame, turns three hand transforms about local z from the local system time, stepping once
 * per second.
 */
using System;
using UnityEngine;

public class Clock : MonoBehaviour
{
	private const float hoursToDegrees = 30f;
	private const float minutesToDegrees = 6f;
	private const float secondsToDegrees = 6f;
	public Transform hours;
	public Transform minutes;
	public Transform seconds;

	private void Start()
	{
	}

	private void Update()
	{
		DateTime now = DateTime.Now;
		// Whole hours only: 15:40 gives -450°, the same pose as -90°.
		hours.localRotation = Quaternion.Euler(0f, 0f, now.Hour * -hoursToDegrees);
		minutes.localRotation = Quaternion.Euler(0f, 0f, now.Minute * -minutesToDegrees);
		seconds.localRotation = Quaternion.Euler(0f, 0f, now.Second * -secondsToDegrees);
	}
}
