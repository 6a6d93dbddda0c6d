using UnityEngine;

public class Door_Script : MonoBehaviour
{
    public bool doorOpensAutomatically;
    public AudioClip DoorSound;
    public float DoorSpeed = 2f;
    public float DoorOpenAngle = 90f;
    public float autoDoorOpenDistance = 5f;
    public float manualDoorOpenDistance = 3f;

    public bool canCloseDoor = true;

    public bool doorIsOpen;
    private Transform startPosition;
    private GameObject player;
    private Vector3 defaultRot;
    private Vector3 openUpRot;
    private Vector3 openDownRot;
    private float playerApproachAngle;

    private void Start()
    {
        defaultRot = transform.eulerAngles;
        // Holds the door's own Transform rather than a copy, so distances and the approach angle
        // use its current position and rotation.
        startPosition = transform;

        player = GameObject.FindGameObjectWithTag("Player");

        // Open targets turn the rest rotation by plus or minus DoorOpenAngle around Y, e.g. 90 and
        // -90 from a rest Y of 0.
        openUpRot = new Vector3(defaultRot.x, defaultRot.y + DoorOpenAngle, defaultRot.z);
        openDownRot = new Vector3(defaultRot.x, defaultRot.y + -DoorOpenAngle, defaultRot.z);
    }

    private void Update()
    {
        if (doorIsOpen)
        {
            //open the door to the player, based on their approach angle.

            if (playerApproachAngle > 90 && playerApproachAngle < 270)
            {
                // The blend factor is a share of the remaining gap per frame, about 3.3% at 60 fps
                // with DoorSpeed 2, so the door eases in and only approaches the target.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(openUpRot), Time.deltaTime * DoorSpeed);
            }
            else
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(openDownRot), Time.deltaTime * DoorSpeed);
            }
        }
        else
        {
            //close the door.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(defaultRot), Time.deltaTime * DoorSpeed);
        }

        if (!doorOpensAutomatically)
        {
            if (Input.GetKeyDown("e"))
            {
                if (Vector3.Distance(startPosition.position, GameObject.FindGameObjectWithTag("Player").transform.position) < manualDoorOpenDistance)
                {
                    //if player is in range, play the sound and change the door's state (open or closed).
                    if (!doorIsOpen)
                    {
                        doorIsOpen = true;
                        AudioSource.PlayClipAtPoint(DoorSound, transform.position);
                        GetPlayerApproachAngle();
                    }
                    else if (canCloseDoor)
                    {
                        doorIsOpen = false;
                        AudioSource.PlayClipAtPoint(DoorSound, transform.position);
                        GetPlayerApproachAngle();
                    }
                }
            }
        }

        if (doorOpensAutomatically)
        {
            //automatically open or close the door according to the player's distance.
            if (Vector3.Distance(startPosition.position, GameObject.FindGameObjectWithTag("Player").transform.position) < autoDoorOpenDistance)
            {
                if (!doorIsOpen)
                {
                    doorIsOpen = true;
                    AudioSource.PlayClipAtPoint(DoorSound, transform.position);
                    GetPlayerApproachAngle();
                }

            }
            else
            {
                if (doorIsOpen)
                {
                    // With canCloseDoor false, an opened door stays open.
                    if (canCloseDoor)
                    {
                        doorIsOpen = false;
                        AudioSource.PlayClipAtPoint(DoorSound, transform.position);
                    }
                }

            }
        }
    }

    private void GetPlayerApproachAngle()
    {
        //this works by calculating the angle between the door and the player.

        Vector3 playerLocalPos = startPosition.InverseTransformPoint(player.transform.position);//take note of this as it can come in handy

        //The following converts the vector3 into an angle (Radians to degrees) - Eg: Up is 180, Down is 0, Left is -90, Right is 90
        playerApproachAngle = Mathf.Atan2(playerLocalPos.x, playerLocalPos.z) * Mathf.Rad2Deg;

        //We then add 180 to the angle to get it between 0 and 360
        playerApproachAngle = playerApproachAngle + 180;
    }
}
