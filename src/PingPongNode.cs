using UnityEngine;

/// <summary>
/// One end of a two-node path: the active node moves Target toward otherNode, and on arrival hands
/// control to the other node unless held.
/// </summary>
public class PingPongNode : Base {
	
	public	GameObject Target;		//What is moving along the system
	public GameObject otherNode;
	public 	float MoveSpeed			= 1f;	//How fast will it move.
	private Vector3 moveVector		= Vector3.zero;
	private bool moveNow			= true;
	
	
	public bool	holdOnStart;
	private bool holdTargetHere;
	private Transform target;
	private Transform destination;
	private bool ThisActive;
	private PingPongNode otherNodeScript;

// Use this for initialization
	void Start () {
		
		// A node that holds on start parks the target when it first arrives.
		if(holdOnStart)
		{
			holdTargetHere = true;
		}
		
		// Misconfigured nodes turn red and disable themselves rather than running.
		if( Target == null ){
			Debug.LogError("PingPongNode.Start()" + name + " hase no Target set.");
			_renderer.material.color = Color.red;
			enabled = false;
		}
		
		if(otherNode == null){
			Debug.LogError("PingPongNode.Start()" + name + " has no other node set.");
			_renderer.material.color = Color.red;
			enabled = false;
		}
		if(!enabled) return;
		
		//Attempt to cache the script responsible for driving the node we're assuming.
		otherNodeScript = otherNode.GetComponent<PingPongNode>();
		if(otherNodeScript == null){
			Debug.LogError("PingPongNode.Start()" + name + "'s other node is not a ping pong node." );
			_renderer.material.color = Color.red;
			enabled = false;
		}
		
		//the other node is not this node
		if( otherNodeScript != null && otherNodeScript.otherNode != gameObject){
			Debug.LogError("PingPongNode.Start()" + name + " only two ping pong nodes can be connected together.");
			_renderer.material.color = Color.red;
			enabled = false;
		}
		
		//Cache the transform representing how the node affects other objects.
		target = Target.GetComponent<Transform>();
		//Cache where to move the target to.
		destination = otherNode.GetComponent<Transform>();
		
		//Determine where the object is closer to.
		Vector3 startDirection = target.position - _transform.position;
		Vector3 nodeDirection = target.position -destination.position;
		
		// The node nearer the target starts active and snaps the target onto itself; with equal
		// distances neither starts active.
		if(startDirection.magnitude < nodeDirection.magnitude){
			ThisActive = true;
			//Move the target to the node's position.
			target.position = _transform.position;
		}else if(startDirection.magnitude > nodeDirection.magnitude){
			ThisActive = false;
		}
		
			
		//Determine the distance we can traverse in a step.
		moveVector	= transform.position - destination.position;
		
		_renderer.enabled = false;
	}
	
	
/*==========================SPECIAL ACTION FUNCTIONS====================================*/
	public void ActivateThis(){
		ThisActive = true;
	}
	public void DeactivateThis(){
		ThisActive = false;
	}
	
	public void holdHere(){
		holdTargetHere = true;
	}
	
	public void releaseHold(){
		holdTargetHere = false;
		moveNow = true;
	}
/*==================================END FUNCTIONS========================================*/	
	
	
	
	void Update () {
		if(ThisActive){
			
			//get vector from target to this node
			Vector3 targetVector	= target.position - _transform.position;
			
			//test that we should move
			if(moveNow)
			{
				//move the target.
				target.position += moveVector * MoveSpeed * Time.deltaTime;
			}
			
			//Detect if what we've moved towards is the destination.
			float dot = Vector3.Dot( moveVector.normalized, targetVector.normalized );
			
			
			
			//Draw the ray that the otherNode is computing
			Ray ray = new Ray(_transform.position, moveVector);
			Ray ray1 = new Ray(_transform.position, targetVector);
			Debug.DrawRay(ray.origin, ray.direction * 2f, Color.green);
			Debug.DrawRay(ray1.origin, ray1.direction * 2f, Color.red);
			
			//Is dot > 0
			if( dot > 0f ){
				if(!holdTargetHere){
				//Deactivate First
				DeactivateThis();
			
				//Activate the other one.
				otherNodeScript.ActivateThis();
				}else{
					// When held, motion stops and the target sits exactly on this node until
					// releaseHold.
					moveNow = false;
					target.position = _transform.position;
				}
			}
			
			
		}
	}
}
