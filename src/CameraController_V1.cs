/*
 * Moves the main camera between a set of anchor objects as the target crosses room edges, and
 * eases it back onto the current anchor. Start parents the camera to the anchor at camPos and sets
 * horizontal bounds 9 units either side of it. Each frame Update checks the target's x against
 * those bounds and calls nextRoom or previousRoom, which step camPos, reparent through
 * SetCameraPosition, recompute the bounds and clear snapped. What Update does depends on whether
 * the current anchor's name contains "Vertical" or "Normal"; if it contains neither, Update does
 * nothing.
 */
using UnityEngine;

public class CameraController_V1 : MonoBehaviour
{
    public float moveSpeed = 10F;
    public float verticalBoundary = 5F;
    /// <summary>
    /// If this object has no CharacterController, Start disables the component, so Update never
    /// runs.
    /// </summary>
    CharacterController ctrl;
    public GameObject[] cameraPositions;
    public int camPos;
    public GameObject target;
    bool grounded;
    float roomEnd;
    float roomBeginning;
    float upperLimit;
    float lowerLimit;
    float roomFloor;
    /// <summary>
    /// In vertical mode this is set once the camera is centred on its anchor, which stops the
    /// recentring ease until the next room change.
    /// </summary>
    bool snapped;
    void Start()
    {
        if (cameraPositions.Length > 0)
        {
            //set the initial camera position
            SetCameraPosition(camPos);
        }
        // For example, an anchor at x = 20 gives roomBeginning 11 and roomEnd 29.
        roomEnd = Camera.main.transform.parent.transform.position.x + 9F;
        roomBeginning = Camera.main.transform.parent.transform.position.x - 9F;
        // Starts at the target's height; vertical mode replaces it each frame when the downward
        // raycast hits something.
        roomFloor = target.transform.position.y;

        ctrl = GetComponent<CharacterController>();
        if (!ctrl)
        {
            Debug.LogError("CameraController.Start() " + name + " has no CharacterController");
            enabled = false;
        }
    }

    void Update()
    {
        if (Camera.main.transform.parent.name.IndexOf("Vertical") != -1)
        {

            RaycastHit hit;
            if (Physics.Raycast(Camera.main.transform.position, -Vector3.up, out hit))
            {
                // Uses the height of the hit object's transform plus 0.5, not the height of the
                // hit point.
                roomFloor = hit.transform.position.y + 0.5F;
            }
            // With verticalBoundary 5 and an anchor at y = 10, the band runs from 5 to 15.
            upperLimit = Camera.main.transform.parent.transform.position.y + verticalBoundary;
            lowerLimit = Camera.main.transform.parent.transform.position.y - verticalBoundary;
            if (ctrl.isGrounded)
            {
                grounded = true;
            }
            else
            {
                grounded = false;
            }

            // After a room change the bounds are rebuilt around the new anchor, so the target must
            // cross a new edge to trigger another change.
            if (target.transform.position.x > roomEnd)
            {
                nextRoom();
            }
            if (target.transform.position.x < roomBeginning)
            {
                previousRoom();
            }

            if (!snapped)
            {
                // A camera within 0.1 units of the anchor's x is snapped to zero local offset.
                if (Camera.main.transform.position.x < Camera.main.transform.parent.transform.position.x + 0.1F)
                {
                    if (Camera.main.transform.position.x > Camera.main.transform.parent.transform.position.x - 0.1F)
                    {
                        Camera.main.transform.localPosition = Vector3.zero;
                        snapped = true;
                    }
                }
                if (Camera.main.transform.localPosition != Vector3.zero)
                {
                    // The ease closes a fraction of the remaining offset each frame: with
                    // deltaTime 0.016 and moveSpeed 10, that fraction is 16%.
                    Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, Vector3.zero, Time.deltaTime * moveSpeed);
                }
            }
            // Above floor + 3 the camera follows the target's height only when the target leaves
            // the band; inside the band the camera holds still. At exactly floor + 3 neither
            // branch runs.
            if (target.transform.position.y > roomFloor + 3)
            {
                if (target.transform.position.y > upperLimit)
                {
                    Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(Camera.main.transform.parent.transform.position.x, target.transform.position.y, Camera.main.transform.parent.transform.position.z), Time.deltaTime * moveSpeed);
                }

                if (target.transform.position.y < lowerLimit)
                {
                    Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(Camera.main.transform.parent.transform.position.x, target.transform.position.y, Camera.main.transform.parent.transform.position.z), Time.deltaTime * moveSpeed);
                }
            }
            else if (target.transform.position.y < roomFloor + 3)
            {
                // This return to the anchor uses a fixed rate of 10, not moveSpeed.
                Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(Camera.main.transform.parent.transform.position.x, Camera.main.transform.parent.transform.position.y, Camera.main.transform.parent.transform.position.z), Time.deltaTime * 10);
            }
        }
        else if (Camera.main.transform.parent.name.IndexOf("Normal") != -1)
        {
            if (target.transform.position.x > roomEnd)
            {
                nextRoom();
            }
            if (target.transform.position.x < roomBeginning)
            {
                previousRoom();
            }
            // Normal mode does not set snapped, so this centring check runs every frame.
            if (Camera.main.transform.position.x < Camera.main.transform.parent.transform.position.x + 0.1F)
            {
                if (Camera.main.transform.position.x > Camera.main.transform.parent.transform.position.x - 0.1F)
                {
                    Camera.main.transform.localPosition = Vector3.zero;
                }
            }
            if (Camera.main.transform.localPosition != Vector3.zero)
            {
                Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, Vector3.zero, Time.deltaTime * moveSpeed);
            }
        }
        
                    

    }

    /// <summary>
    /// An out-of-range index returns early and leaves the camera's parent unchanged.
    /// </summary>
    void SetCameraPosition(int index)
    {
        // Exits if the passedIndex is out of range
        if (index < 0 || index > cameraPositions.Length - 1) { return; }

        // Sets the parent
        Camera.main.transform.parent = cameraPositions[index].transform;
    }

    void previousRoom()
    {
        // camPos stops at 0, but the camera is still reparented and the bounds are reset around
        // the first anchor.
        if (camPos > 0)
        {
            camPos--;
        }
        SetCameraPosition(camPos);
        roomEnd = Camera.main.transform.parent.transform.position.x + 9F;
        roomBeginning = Camera.main.transform.parent.transform.position.x - 9F;
        snapped = false;
    }

    void nextRoom()
    {
        // camPos stops at the last index; bounds are then rebuilt around that same anchor.
        if (camPos < cameraPositions.Length - 1)
        {
            camPos++;
        }
        SetCameraPosition(camPos);
        roomEnd = Camera.main.transform.parent.transform.position.x + 9F;
        roomBeginning = Camera.main.transform.parent.transform.position.x - 9F;
        snapped = false;

    }
}
