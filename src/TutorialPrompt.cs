using UnityEngine;
/// <summary>
/// A tutorial prompt. EndTutorialPrompt removes it once the player has passed.
/// </summary>
public class TutorialPrompt : MonoBehaviour {
	public void destroyThis()
	{
		Destroy(gameObject);
	}
}
