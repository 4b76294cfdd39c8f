using UnityEngine;
/// <summary>
/// Triggers the Rising floor to start rising.
/// </summary>
public class RisingTrigger : Base {
public GameObject RisingFloor;
	void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player")
		{
			Debug.Log("Trigger");
			// The named object must carry a RisingFloor component.
			RisingFloor.GetComponent<RisingFloor>().Activate();
		}
	}
}
