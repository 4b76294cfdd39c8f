/*
 * Turns its own transform about local y each Update: by rotationDegrees once per delayBetween
 * seconds, or steadily at rotateSpeed degrees per second; clockwise turns negative.
 */
using UnityEngine;

public class Gear : MonoBehaviour
{
	public bool clockwise;
	public float speed = 1f;
	public float delayBetween = 5f;
	public float rotationDegrees = 10f;
	public Transform target;
	private float delayTimer;
	public bool setToRotate;
	public float rotateSpeed = 1f;

	private void Start()
	{
	}

	public void Turn()
	{
		if(!setToRotate)
		{
			if(delayTimer >= delayBetween)
			{
				if(clockwise)
				{
					transform.Rotate(0f, -rotationDegrees, 0f);
					delayTimer = 0f;
				}
				if(!clockwise)
				{
					transform.Rotate(0f, rotationDegrees, 0f);
					delayTimer = 0f;
				}
			}
			// Also runs right after a step resets the timer; with delayBetween 0 the timer stays 0
			// and every frame steps.
			if(delayTimer < delayBetween)
			{
				delayTimer += Time.deltaTime;
			}
		}
		if(setToRotate)
		{
			if(clockwise)
			{
				transform.Rotate(Vector3.down * Time.deltaTime * rotateSpeed);
			}
			if(!clockwise)
			{
				transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
			}
		}
	}

	private void Update()
	{
		Turn();
	}
}
