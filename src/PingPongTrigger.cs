/*
 * Hidden trigger that releases (activate) or holds both linked PingPongNodes when the player
 * enters; Reset only re-holds target2's node.
 */
using UnityEngine;

public class PingPongTrigger : MonoBehaviour {

	public GameObject target1;
	public GameObject target2;
	public GameObject saw;
	public bool activate;
	
	private GameObject player;
	
	private PingPongNode script1;
	private PingPongNode script2;
	
	private Vector3 sawStart;
	
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player");
	
		renderer.enabled = false;
		
		// target1 is read without a check, so it must be set; target2 and saw may be empty.
		script1 = target1.GetComponent<PingPongNode>();
		if(target2 != null)
		{
			script2 = target2.GetComponent<PingPongNode>();
		}
		
		if(saw != null)
		{
			sawStart = saw.transform.position;
		}
		
	}
	
	void OnTriggerEnter( Collider hit ){
		if( hit.gameObject.tag == "Player" ){
			if(activate)
			{
				// releaseHold also sets the node's moveNow, so a held target moves again.
				script1.releaseHold();
				
				if(script2 != null){
					script2.releaseHold();
				}
			}else if(!activate)
			{
				script1.holdHere();
				
				if(script2 != null){
					script2.holdHere();
				}
			}
		}//end if hit == player
	}//end On trigger
	
	public void Reset()
	{
		if(script2 != null){
					script2.holdHere();
				}
	}
}
