using UnityEngine;
/// <summary>
/// The trigger responsible for killing the tutorial prompt.
/// </summary>
public class EndTutorialPrompt : MonoBehaviour {
public GameObject tutorialTrigger;
	void OnTriggerEnter(Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			// The linked object must have a TutorialPrompt component. This trigger removes itself
			// so it only acts once.
			tutorialTrigger.GetComponent<TutorialPrompt>().destroyThis();
			Destroy(gameObject);
		} 
	}
}
