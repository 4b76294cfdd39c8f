using UnityEngine;

public class TriggerFromSwitch : MonoBehaviour {
	
	public bool NotResetable;
	
	public void TriggerThis () {
		// Dispatch is by exact object name, so any name other than Door or Hand does nothing.
		switch(gameObject.name){ //this seems like a bad way of doing it, but i havnt found another way yet.
		case "Door":
			gameObject.GetComponent<Door>().Triggered();
			break;
		case "Hand":
			gameObject.GetComponent<HandScript>().Triggered();
			break;
		}
	}
	
	public void Reset () {
		if(!NotResetable){
			// Only doors go back, so a Hand stays as triggered.
			switch(gameObject.name){
			case "Door":
				gameObject.GetComponent<Door>().Reset();
				break;
			}
		}
	}
}
