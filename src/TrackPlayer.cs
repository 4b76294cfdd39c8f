using UnityEngine;

/// <summary>
/// Only measures the distance to Player. Nothing happens inside the under-1-unit check.
/// </summary>
public class TrackPlayer : MonoBehaviour
{

    public GameObject Player;
    Vector3 toPlayer;
    // Use this for initialization
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        if(Player != null){
        toPlayer = Player.transform.position - transform.position;

        if(toPlayer.magnitude < 1){
            
        }
        }
    }

}
