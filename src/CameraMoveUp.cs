using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so this adds no per-frame behaviour.
/// </summary>
public class CameraMoveUp : Base {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
