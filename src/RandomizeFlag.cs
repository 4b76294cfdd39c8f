/*
 * Sets the flag animation's direction and start time from the Base random helpers.
 */
using UnityEngine;

public class RandomizeFlag : Base {
	
	void Start () {
			
	}
	
	void Awake()
	{
		int random = RandomInt(0, 2);
		if(random == 1)
		{
			animation["flag"].speed = -1;
		}
		
		animation["flag"].time = RandomFloat(1, animation["flag"].length);
	}
	
}
