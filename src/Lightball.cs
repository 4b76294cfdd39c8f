using UnityEngine;

/// <summary>
/// Grows smr from 0.1 to its authored scale, then pulses the material colour between white and
/// black.
/// </summary>
public class Lightball : Base
{
    public GameObject smr;
    Color color;
    bool colorUp;

    private float holdtime;
    private bool isPaused;
    private Vector3 startingScale;
    private bool grown;
    public float fadeTime = 0.05f;

    // Use this for initialization
    void Start()
    {
        // The authored scale is the growth target, so it must be read before the scale is set to
        // 0.1.
        startingScale = smr.transform.localScale; //get the old scale
        smr.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f); //set the beginning scale - 0.1f is the normal ball size before growth
        color = smr.renderer.material.color; //get the material color
    }

    //allow pausing
    public void Paused(bool paused)
    {
        isPaused = paused;
    }

    //growing, shrinking functions
    public void changeSize(string dir){
        if (dir == "grow"){ //to grow
        Vector3 newScale = startingScale; //set the scale to the base size
            if(smr.transform.localScale != newScale){ //if it's not equal to the new size
                Vector3 scale = smr.transform.localScale; //get the scale
                    //grow (without hardcoding better methods eludes me. oh well.)
                    if(scale.x < newScale.x){
                        // 50 units per second, clamped one frame after passing the target. Growing
                        // from 0.1 to 1 takes about 0.02 s.
                        scale.x += Time.deltaTime * 50;
                    }else if (scale.x >= newScale.x){
                        scale.x = newScale.x;
                    }
                    if(scale.y < newScale.y){
                        scale.y += Time.deltaTime * 50;
                    }else if (scale.y >= newScale.y){
                        scale.y = newScale.y;
                    }
                                        if(scale.z < newScale.z){
                        scale.z += Time.deltaTime * 50;
                    }else if (scale.z >= newScale.z){
                        scale.z = newScale.z;
                    }
                    smr.transform.localScale = scale;
            }
        }else if (dir == "shrink"){ //to shrink
        // 0.1 is both the start size and the shrink floor.
        Vector3 newScale = new Vector3(0.1f, 0.1f, 0.1f); //set the scale to the ball size
            if(smr.transform.localScale != newScale){ //if it's not equal to the new size
                Vector3 scale = smr.transform.localScale; //get the scale
                 //again, grow (which also means shrink here because -= and not +=)
                    //if the x size is bigger than the new x size, keep getting smaller
                    if(scale.x > newScale.x){
                        scale.x -= Time.deltaTime * 50;
                    }else if (scale.x <= newScale.x){
                        scale.x = newScale.x;
                    }
                    if(scale.y > newScale.y){
                        scale.y -= Time.deltaTime * 50;
                    }else if (scale.y <= newScale.y){
                        scale.y = newScale.y;
                    }
                    if(scale.z > newScale.z){
                        scale.z -= Time.deltaTime * 50;
                    }else if (scale.z <= newScale.z){
                        scale.z = newScale.z;
                    }
                    smr.transform.localScale = scale;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isPaused){
        if(!grown && smr != null){ //if it's not grown, continue growing
            changeSize("grow");
            // Exact Vector3 equality works here only because each axis gets clamped to
            // startingScale exactly.
            if(smr.transform.localScale == startingScale){ //if it's reached it's original scale after growing, it's grown
                grown = true;
            }
        }

        if (smr != null) //if there is no SMR for this instance of Lightball, it's being destroyed. no point doing colour changing...
        {
            //if it's going to be brighter...
            if (colorUp == true)
            {
                smr.renderer.material.color = ChangeColor(smr.renderer.material.color, new Color(1, 1, 1, 1), fadeTime); //Change the color to bright

                // Exact equality depends on ChangeColor landing exactly on the target colour.
                // Otherwise the hold timer never starts.
                if (smr.renderer.material.color == new Color(1, 1, 1, 1)) //once it's reached the max brightness...
                {
                    // Holds white for about 0.5 s and black for about 0.25 s. holdtime is shared
                    // by both phases and reset on every switch.
                    if (holdtime >= 0.5f){ //hold on it for ~0.5 seconds
                        holdtime = 0; //reset the holdtimer
                        colorUp = false; //time to darken
                    }else if (holdtime < 0.5f){ //if it hasn't waited enough,
                        holdtime += Time.deltaTime; //keep increasing the timer
                    }
                }
            }

            //if it's going to be more dark...
            else if (colorUp == false)
            {
                smr.renderer.material.color = ChangeColor(smr.renderer.material.color, new Color(0, 0, 0, 1), fadeTime); //change the color to be dark

                if (smr.renderer.material.color == new Color(0, 0, 0, 1)) //once it's reached the min brightness(max darkness)...
                {
                    if (holdtime >= 0.25f)
                    { //hold on it for ~0.25 seconds
                        holdtime = 0; //reset hold timer
                        colorUp = true; //time to lighten
                    }
                    else if (holdtime < 0.25f) //if it hasn't waited enough,
                    {
                        holdtime += Time.deltaTime; //keep increasing the timer
                    }
                }
            }
        }
        }
    }
}
