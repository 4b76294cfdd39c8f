using UnityEngine;
/// <summary>
/// One of the child triggers of a CinematicTriggerMain: it tells its parent when the orb or the
/// player enters it.
/// </summary>
public class CinematicTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Lightball")
		{
			transform.parent.GetComponent<CinematicTriggerMain>().TriggerLightball();
		}
		if (hit.gameObject.tag == "Player")
		{
			transform.parent.GetComponent<CinematicTriggerMain>().TriggerPlayer();
		}
	}
}
