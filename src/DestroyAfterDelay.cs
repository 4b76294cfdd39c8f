using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour {
	private float DelayLeft;
	public float Delay = 0.25f;
	// Update is called once per frame
	void Update () {
		// Counts real frame time up to Delay (0.25 s by default), then destroys its own object.
		if(DelayLeft < Delay){
			DelayLeft+= Time.deltaTime;
		}
		else if(DelayLeft >= Delay)
		{
			Destroy(gameObject);
		}
	}
}
