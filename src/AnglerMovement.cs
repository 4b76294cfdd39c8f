using UnityEngine;

public class AnglerMovement : MonoBehaviour
{
    // access to Character Controller component
    private CharacterController ctrl;

    // how fast the angler need to move
    public float moveSpeed;

    // how long we stay in one direction before changing
    public float TimeTillChangeDirection;

    // how far are we checking for a wall in front of us
    public float WallCheckDistance;

    // how far is the angler able to "see" the player - if they're less than x units
    // away from the angler, the angler will charge them
    public float VisionRange;

    // how long should the angler "windup" it's charge attack?
    public float ChargeWindup;

    // how long should the angler be stunned after hitting a wall
    public float StunTime;

    // where is the ground
    public float FloorY;

    // play modes
    public bool moving, attacking, mouthOpen, mouthClose;

    // variables that will be changed while the game is playing
    GameObject player;
    Vector3 destination, move;
    float timeToChangeDir, zPos;
    Vector3 rayDir;
    float newX, newY;
    bool movingAway, charging;
    Vector3 target;
    float WindupLeft;
    bool chargingTowards;
    float StunTimeLeft;
    Vector3 stunDir;
    Vector3 stunLook;
    Vector3 toPlayer;

    public AudioSource audioSource1;
    public AudioSource audioSource2;
    public AudioSource audioSource3;
    bool soundPlayed;
    int startPitch = 1;

    void Start()
    {
        // get a reference to this GameObject's CharacterController
        // NOTE :: you would need to attach a CharacterController component
        ctrl = GetComponent<CharacterController>();
        // Disabling the component stops Update, so the missing controller is never used.
        if (!ctrl)
        {
            Debug.LogError("AnglerMovement.Start() " + name + " has no CharacterController");
            enabled = false;
        }

        // get what Z axis the angler is in, so the angler can always stay in the same 2D plane
        zPos = transform.position.z;

        // get a random X and Y location to swim to
        newX = -180f + (Random.value * 360f);
        newY = -180f + (Random.value * 360f);
        destination = new Vector3(newX, newY, zPos);

        // we will use this to determine when to chang the angler's direction
        timeToChangeDir = TimeTillChangeDirection;

        // get a reference to the player
        player = GameObject.FindWithTag("Player");
        // Disabling here stops Update, so the missing player reference is never used.
        if (!player)
        {
            Debug.LogError("AnglerMovement.Start() " + name + " could not find Player");
            enabled = false;
        }
    }

    void Update()
    {
        // We decrement time for the timer to change direction
        if (timeToChangeDir > 0)
        {
            // The timer only counts down while the angler is not steering away from the floor.
            if (!movingAway)
            {
                timeToChangeDir -= Time.deltaTime;
            }
        }

        // otherwise, we reset timer, and set random destination
        else if (timeToChangeDir <= 0)
        {
            timeToChangeDir = TimeTillChangeDirection;
            newX = -180f + (Random.value * 360f);
            newY = -180f + (Random.value * 360f);
            destination = new Vector3(newX, newY, zPos);
        }

        // get a position that is the angler moving towards whatever destination we had
        Vector3 moveTowards = (destination - transform.position);

        // Move is nudged by at most one unit per second on each axis towards the offset to the
        // destination and then normalized, so the angler turns gradually instead of snapping. For
        // example, move (1,0) with the destination far up and left becomes about (0.9,0.1) after
        // 0.1 s, before it is normalized.
        if (move.x > moveTowards.x)
        {
            move.x -= Time.deltaTime;
        }

        else if (move.x < moveTowards.x)
        {
            move.x += Time.deltaTime;
        }

        if (move.y > moveTowards.y)
        {
            move.y -= Time.deltaTime;
        }

        else if (move.y < moveTowards.y)
        {
            move.y += Time.deltaTime;
        }

        // normalize the movement vector
        move.Normalize();

        Vector3 pPos = transform.position;
        if (pPos.z != zPos)
        {
            move = new Vector3(move.x, move.y, zPos - pPos.z);
        }

        // create a ray that is pointing towards our movement direction
        Ray ray = new Ray(transform.position, move);
        Debug.DrawRay(ray.origin, ray.direction * WallCheckDistance, Color.yellow);

        // The swim sound restarts whenever it has finished, as long as the moving flag is set. The
        // flag is set on the roaming branch below.
        if (moving == true)
        {
            if (!(audioSource1.isPlaying))
            {
                audioSource1.Play();
            }
        }

        // so, if we're not attacking, we're moving - we're swimming around!
        // this is what the angler will be doing most of the time
        if (!charging)
        {
            mouthOpen = false;
            mouthClose = false;
            moving = true;
            attacking = false;

            // IF we're within a range in X of the player..
            if (player.transform.position.x > (transform.position.x - VisionRange))
            {
                if (player.transform.position.x < (transform.position.x + VisionRange))
                {
                    // then, let's switch to the charge mode
                    target = new Vector3(player.transform.position.x, player.transform.position.y, zPos);
                    charging = true;
                    // The windup restarts from the full ChargeWindup every time a charge begins.
                    WindupLeft = ChargeWindup;
                }
            }

            //we need to determine what the angler should be doing - if we don't see walls, we'll just swim around.
            // if we see a wall, we need to determine what RAY actually produced it.
            // we want to cycle through UP then RIGHT then DOWN then LEFT.
            Ray destRay = new Ray(transform.position, destination);
            Debug.DrawRay(destRay.origin, destRay.direction * WallCheckDistance, Color.blue);

            // The probes run in the order up, right, down, left, and the break below stops at the
            // first wall found. On pass 4 no case matches, so rayDir keeps the left direction from
            // pass 3.
            for (int x = 0; x <= 4; x++)
            {
                switch (x)
                {
                    case 0:
                        rayDir = Vector3.up;
                        break;
                    case 1:
                        rayDir = Vector3.right;
                        break;
                    case 2:
                        rayDir = -Vector3.up;
                        break;
                    case 3:
                        rayDir = -Vector3.right;
                        break;
                }

                Ray checkRay = new Ray(transform.position, rayDir);
                RaycastHit hit;

                if (Physics.Raycast(checkRay, out hit, WallCheckDistance))
                {
                    // Anything tagged Player, Pickup or Enemy is ignored, so only other colliders
                    // count as walls.
                    if (hit.collider.gameObject.tag != "Player" &&
                        hit.collider.gameObject.tag != "Pickup" &&
                        hit.collider.gameObject.tag != "Enemy")
                    {
                        // we see a wall, so we need to turn away from it.
                        Debug.DrawRay(checkRay.origin, checkRay.direction * WallCheckDistance, Color.red);

                        // While movingAway is true, the direction timer is frozen (see the timer
                        // check at the top of Update), so a random destination cannot override the
                        // escape.
                        if (movingAway == false)
                        {
                            // Destination coordinates are world positions. A wall above sends the
                            // angler towards y = -180, a wall to the right towards x = -180, a
                            // wall below towards y = 180, and a wall to the left towards x = 180.
                            // Every inner branch sets the same value.
                            if (x == 0)
                            {
                                if (Physics.Raycast(new Ray(transform.position, Vector3.right), out hit, 3f))
                                {
                                    if (Physics.Raycast(new Ray(transform.position, -Vector3.right), out hit, 3f))
                                    {
                                        newY = (-180f);
                                    }
                                    else
                                    {
                                        newY = (-180f);
                                    }
                                }
                                else
                                {
                                    newY = (-180f);
                                }
                                destination = new Vector3(newX, newY, zPos);
                            }

                            else if (x == 1)
                            {
                                if (Physics.Raycast(new Ray(transform.position, Vector3.up), out hit, 3f))
                                {
                                    if (Physics.Raycast(new Ray(transform.position, -Vector3.up), out hit, 3f))
                                    {
                                        newX = (-180f);
                                    }
                                    else
                                    {
                                        newX = (-180f);
                                    }
                                }
                                else
                                {
                                    newX = (-180f);
                                }

                                destination = new Vector3(-180f, newY, zPos);

                            }
                            else if (x == 2)
                            {
                                if (Physics.Raycast(new Ray(transform.position, Vector3.right), out hit, 3f))
                                {
                                    if (Physics.Raycast(new Ray(transform.position, -Vector3.right), out hit, 3f))
                                    {
                                        newY = (180f);
                                    }
                                    else
                                    {
                                        newY = (180f);
                                    }
                                }
                                else
                                {
                                    newY = (180f);
                                }

                                destination = new Vector3(newX, newY, zPos);

                            }
                            else if (x == 3)
                            {
                                if (Physics.Raycast(new Ray(transform.position, Vector3.up), out hit, 3f))
                                {
                                    if (Physics.Raycast(new Ray(transform.position, -Vector3.up), out hit, 3f))
                                    {
                                        newX = (180f);
                                    }
                                    else
                                    {
                                        newX = (180f);
                                    }
                                }
                                else
                                {
                                    newX = (180f);
                                }

                                destination = new Vector3(newX, newY, zPos);
                            }
                            else

                                movingAway = true;
                        }

                        //where are we at the moment
                        // we are what? too close to the wall, which one it is, it doesnt matter. cause the both axis have to move
                        //break out of the loop
                        break;
                    }
                    else
                    {
                        Debug.DrawRay(checkRay.origin, checkRay.direction * WallCheckDistance, Color.yellow);
                        movingAway = false;
                    }
                }
                else
                {
                    Debug.DrawRay(checkRay.origin, checkRay.direction * WallCheckDistance, Color.green);
                    movingAway = false;
                }
            }

            //check for the floor
            if (transform.position.y < FloorY + WallCheckDistance)
            {
                newY = 180f;
                destination = new Vector3(newX, newY, zPos);
                movingAway = true;
            }
            else
            {
                movingAway = false;
            }

            // this is what actually makes the angler move, based on the values we set earlier
            ctrl.Move(move * moveSpeed * Time.deltaTime);

            // Rotation eases towards the target at a rate of 3 × deltaTime per frame instead of
            // turning instantly.
            Quaternion targetRotation = Quaternion.LookRotation(move * 100f);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 3);

            // This resets Z after Move so that collisions cannot push the angler out of its plane.
            transform.position = new Vector3(transform.position.x, transform.position.y, zPos);

        }

        else if (charging)
        {
            if (WindupLeft > 0)
            {
                mouthOpen = true;
                mouthClose = false;
                moving = false;
                attacking = false;

                WindupLeft -= Time.deltaTime;
                // During the windup the aim follows the player. The Z of toPlayer is zeroed so the
                // charge stays in the plane. Once the windup ends, toPlayer is no longer updated,
                // so the charge keeps the last aimed direction.
                target = player.transform.position;
                toPlayer = target - transform.position;
                toPlayer = new Vector3(toPlayer.x, toPlayer.y, (0));
                chargingTowards = true;

                // This part of the code makes the Angler look at the player while
                // the lantern windup is happening
                Quaternion targetRotate = Quaternion.LookRotation((player.transform.position) - transform.position);
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotate, Time.deltaTime * 3);

                // The windup sound restarts only when it has finished, so it never overlaps
                // itself.
                if (mouthOpen == true)
                {
                    if (!(audioSource2.isPlaying))
                    {
                        audioSource2.Play();
                    }
                }

            }
            else if (WindupLeft <= 0)
            {
                if (chargingTowards)
                {
                    mouthOpen = false;
                    mouthClose = false;
                    moving = false;
                    attacking = true;

                    //these are just debug rays for visualizing
                    Ray toPlayerRay = new Ray(transform.position, toPlayer);
                    Debug.DrawRay(toPlayerRay.origin, toPlayerRay.direction * toPlayer.magnitude, Color.blue);


                    Ray groundRay = new Ray(transform.position, -Vector3.up);
                    RaycastHit hit;

                    if (Physics.Raycast(groundRay, out hit, 1.5f))
                    {
                        Debug.DrawRay(groundRay.origin, groundRay.direction * 1.5f, Color.red);
                    }
                    else
                    {
                        Debug.DrawRay(groundRay.origin, groundRay.direction * 1.5f, Color.green);
                    }


                    Ray rayLeft = new Ray(transform.position, toPlayer);
                    Ray rayUp = new Ray(transform.position, Vector3.up);
                    Ray rayRight = new Ray(transform.position, Vector3.right);
                    Ray rayDown = new Ray(transform.position, -Vector3.right);

                    Debug.DrawRay(rayLeft.origin, rayLeft.direction * 15f, Color.green);
                    if (attacking == true)
                    {
                        if (!(audioSource3.isPlaying))
                        {
                            // The pitch is lowered a little each time the charge sound restarts.
                            // This class never raises it again.
                            audioSource3.pitch -= Time.deltaTime * startPitch;
                            audioSource3.Play();

                        }
                    }

                    // This probes 1.5 units along the charge direction. Anything that isn't the
                    // player, a pickup or an enemy ends the charge and starts the stun.
                    if (Physics.Raycast(rayLeft, out hit, 1.5f))
                    {
                        if (hit.collider.gameObject.tag != "Player" && hit.collider.gameObject.tag != "Pickup" && hit.collider.gameObject.tag != "Enemy")
                        {
                            chargingTowards = false;
                            // A random point that the angler slowly turns to face while stunned.
                            stunLook = new Vector3(-180f + (Random.value * 360f), -180f + (Random.value * 360f), -180f + (Random.value * 90f));
                            StunTimeLeft = StunTime;


                            Vector3 normal = hit.normal;
                            // The bounce direction mirrors the charge off the wall. For example, a
                            // charge of (4,0,0) into a wall with normal (-1,0,0) gives (-4,0,0).
                            stunDir = Vector3.Reflect(toPlayer, normal);

                        }
                    }


                    // The charge moves at five times moveSpeed.
                    ctrl.Move(toPlayer.normalized * moveSpeed * 5f * Time.deltaTime);

                    transform.LookAt(transform.position + toPlayer * 100);
                }

                if (!chargingTowards)
                {
                    if (StunTimeLeft > 0)
                    {
                        mouthOpen = false;
                        mouthClose = true;
                        moving = false;
                        attacking = false;

                        Ray stunRay = new Ray(transform.position, stunDir);
                        Debug.DrawRay(stunRay.origin, stunRay.direction * 15f, Color.red);

                        // While stunned, the angler drifts along the bounce direction at 1.5 units
                        // per second.
                        ctrl.Move(stunDir.normalized * 1.5f * Time.deltaTime);

                        StunTimeLeft -= Time.deltaTime;

                        // this line of code is repeated extensively throughout the program!
                        // it takes the Angler's current position,
                        Quaternion STarget = Quaternion.LookRotation((stunLook * 100f) - transform.position);
                        transform.rotation = Quaternion.Lerp(transform.rotation, STarget, Time.deltaTime * 3);

                    }

                    if (StunTimeLeft <= 0)
                    {
                        // Clearing charging returns the angler to roaming on the next frame.
                        charging = false;

                        ctrl.Move(stunDir.normalized * 1.5f * Time.deltaTime);

                        //the timer to change direction is changed by stunning the angler at collision, how great huh!
                        timeToChangeDir = 0;


                        Quaternion STarget = Quaternion.LookRotation(stunDir * 100);
                        transform.rotation = Quaternion.Lerp(transform.rotation, STarget, Time.deltaTime * 3);
                    }
                }
            }
        }
    }


    void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.tag == "Player")
        {
            // The player is respawned first, then every object tagged Enemy is removed, which may
            // include this angler.
            player.GetComponent<Respawn>().RespawnPlayer();
            player.GetComponent<SpawnLightball>().DestroyThese("Enemy");
        }
    }

}
