using UnityEngine;

public class LevelEndTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
		renderer.enabled = false;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Needs an object tagged GameController holding a Game_Controller, or the lookup throws.
	/// </summary>
	void OnTriggerEnter( Collider hit ){
		if( hit.gameObject.tag == "Player" ){
			GameObject go = GameObject.FindWithTag( "GameController" );
			Game_Controller gc = go.GetComponent<Game_Controller>();
			gc.LevelEnded();
		}//end if hit == player
	}//end OnTriggerEnter
}
