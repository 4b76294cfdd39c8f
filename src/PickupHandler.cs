using UnityEngine;
using System.Collections;

public class PickupHandler : Base {

	//Handling Picking Up
	private	GameObject instantiatedPickup;
	/// <summary>
	/// Recomputed every frame as collected pickups in the current room plus those kept from left
	/// rooms.
	/// </summary>
	public	int	PickupCount;
	
	//positions_x are for the chests/Pickups in the LEVEL and ARE adjusted for world position
	private	ArrayList		roomPickups = new ArrayList(); //Location of pickups in the room you are in
	private	ArrayList		totalPickups = new ArrayList(); //Locations of pickups in rooms you have completed an exit into already

	public	AudioClip[]		collectSounds;
	private	AudioClip		currentClip;
	public	AudioSource		audioSource;
	
	void Update() {
		PickupCount = roomPickups.Count + totalPickups.Count;
	}

	/// <summary>
	/// Each pickup collected in the current room is spawned one unit above the player and sent back
	/// to its stored position, then the room list is emptied so they can be collected again.
	/// </summary>
	public void Respawn() {
		if (roomPickups.Count > 0)
		{
			foreach (Vector3 position in roomPickups)
			{
				instantiatedPickup = ActorFactory("Pickup", new Vector3(_transform.position.x, _transform.position.y + 1.0f, _transform.position.z), _transform.rotation);
				instantiatedPickup.GetComponent<Pickup>().SetLocation(position);
			}
			roomPickups.Clear();
		}
	}

	/// <summary>
	/// Moves this room's pickup positions into the kept list so a later death cannot restore them.
	/// </summary>
	public void ConsolodatePickups() { //For when you exit the room. Saves them so they remain dead. Should only be called for room nodes (not main nodes).
		if (roomPickups.Count > 0) {
			foreach (Vector3 position in roomPickups) {
				totalPickups.Add(position);
			}
			roomPickups.Clear();
		}
	}

	/// <summary>
	/// Expects collectSounds to be non-empty, because Random.Range(0, 0) returns 0 and indexing an
	/// empty array would throw.
	/// </summary>
	public void AddPickupLocation(Vector3 location) {
		roomPickups.Add(location);
		currentClip = collectSounds[UnityEngine.Random.Range(0, collectSounds.Length)];		//Play woosh sound effect when obtain pickup
		audioSource.clip = currentClip;
		audioSource.Play();
	}
}
