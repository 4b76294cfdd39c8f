using UnityEngine;

//this is the script used to define the way the minecart circuit goes.
//currently only goes in a straight line, it can hold an array in the inspector, however i could not get it working for corners.
//implementation would be really easy if you want to give it a shot or just need corners, i could add this later on if needed.
public class MinecartNode : MonoBehaviour {
	
	public GameObject Minecart; //assign a minecart, if you want it to go where you say, use Minecart_SWITCH_, the exact same script with more features.
	public bool StartNode; //is this the first node in the loop, could have made this an int instead of group of bools, but time is a factor.
	public bool EndNode; //is this the last node in the loop.
	
	public GameObject nextNode; //the following node from this node.
	
	private GameObject previousNode; //the previous node to this one, restricted this because i left a comment for an unfinished corner node in the minecart script.
	
	private GameObject player; //stores our player object.
	private bool messageSent; //send our nodes up to the minecart so it knows the path.
	private int count; //this loops in this function has no where near the amount of iterations it needs to run because i used an array and declared it with 25 already.
	//because the icons in this editor i will use are 32x32, to make an L shapped corner it would take atleast 21 nodes.
	private Minecart minecartScript; //stores our minecart script, used to set our locations.
	/// <summary>
	/// The array starts at 25 entries; getLocations sizes it to the chain, however long.
	/// </summary>
	private Vector3[] locations = new Vector3[25];
	
	void Start () {
		player = GameObject.FindWithTag("Player");
		
		if(player == null){
			Debug.LogError("MinecartNode.Start() " + name + " could not find player.");
		}if(nextNode == null && EndNode == false){
			Debug.LogError("MinecartNode.Start() " + name + " has no next node set.");
		}if(Minecart == null){
			Debug.LogError("MinecartNode.Start() " + name + " has no minecart set.");
		}
		
		//if we have a starting node we want to take the locations for all the nodes and 
		//send them from here.
		//we could do it from the minecart but there could be unwanted bugs.
		if(StartNode){
			// Only the start node gathers the path. The other nodes just hide themselves.
			locations[0] = transform.position;
				getLocations(nextNode, 1);
		}
		
		//sets the script from the minecart- this allows the setting of all the nodes
		if(Minecart != null) minecartScript = Minecart.GetComponent<Minecart>();
		
		//this means we can see the nodes from the editor - good for debugging in the long run, the node will ignore it's
		//components.
		if(renderer != null){
			renderer.enabled = false;
		}
		if(collider != null){
			collider.enabled = false;
		}
	}
	
	//a recursive function that will call the minecart and send it the vector3 array of nodes.
	void getLocations(GameObject node, int i){
		// Every linked node needs a MinecartNode, and the chain must end at an EndNode or a null
		// nextNode. A loop recurses without end.
		MinecartNode nodescr = node.GetComponent<MinecartNode>();
		System.Array.Resize(ref locations, i + 1);
		if(nodescr.nextNode != null && nodescr.EndNode == false){
			locations[i] = node.transform.position;
			i++;
			getLocations(nodescr.nextNode, i);
		}else if(nodescr.nextNode == null || nodescr.EndNode == true){ //base case, we have reached the last node.
			locations[i] = node.transform.position;
		}
	}
	
	//start is called before update and fixed update, this function is used to send the array to the minecart after it has been set.
	void Update () {
		if(Minecart != null){ //should always be run because minecart is assigned in the inspector, but it's good to catch the bugs.
			// The path is sent once, on the first Update. count is never cleared, so a second send
			// would size the array wrong.
			if(messageSent == false){
				if(StartNode){
					
					//we have a problem here, the array cannot be resized in cSharp, so to prevent
					//it defaulting all the values to zero and messing with the count I first store
					//all the non-zero's I have found in the array and store the count.
					foreach(Vector3 loctemp in locations){ //this ignores all zero values in the node array.
						// Unused slots are zero, so they are dropped. A node placed exactly at the
						// world origin is dropped with them.
						if(loctemp != new Vector3(0, 0, 0)){ //we do this so we can define an array of nodes in the inspector minimising any necessary overhead.
							count++;
						}
					}
					
					Vector3[] locGood = new Vector3[count]; 
					int z = 0;
					foreach(Vector3 loctemp in locations){ //this copies the values from the node array to another array with a limited count.
						if(loctemp != new Vector3(0, 0, 0)){
							locGood[z] = loctemp;
							z++;
						}
					}
					minecartScript.SetLocations(locGood); //set the minecarts location array with the trimmed one.
				}
				
				messageSent = true; //and dont do it again
			}
			if(EndNode == true){
				// Within 1 unit of the end node the scripted lightball is told to end, and this
				// repeats every frame the cart stays there.
				if((Minecart.transform.position - transform.position).magnitude < 1)
					player.GetComponent<SpawnLightball>().endScriptedOnThis = true; //switch it back to the player controlled lightball.
			}
			
			if(StartNode == true){
				// This repeats every frame, so moving the start node moves where the cart resets
				// to.
				minecartScript.SetStart(transform.position); //sets the starting positions.
			}
		}
	}
}
