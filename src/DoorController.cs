using UnityEngine;

public class DoorController : MonoBehaviour
{
    public GameObject door;             // reference to the door game object
    public GameObject doorOpen;         // where the door will move when its open
    
    private GameObject doorClosed;       // where the door will move when its closed
    public bool isOpened;              // is the door open
    

    public float movementSpeed = 3f;    // how fast the door opens
    public float rotationSpeed = 90f;   

    private void Start()
    {
        // A copy of the door at its starting pose marks the closed target; only its transform is
        // used, so it stays hidden.
        doorClosed = Instantiate(door, door.transform.position, door.transform.rotation);
        doorClosed.SetActive(false);
        // The open marker is hidden as well; only its transform matters.
        doorOpen.SetActive(false);
    }

    private void Update()
    {
        // determin where the door needs to move to 
        GameObject lookingFor = isOpened ? doorOpen : doorClosed;

        // Speeds are per second: at 3 units/s and 60 fps, each frame moves 0.05 units.
        door.transform.position = Vector3.MoveTowards(door.transform.position, lookingFor.transform.position, movementSpeed * Time.deltaTime);
        door.transform.rotation = Quaternion.RotateTowards(door.transform.rotation, lookingFor.transform.rotation, rotationSpeed * Time.deltaTime);
    }

    // tigger called when object enters box collider of the door frame
    private void OnTriggerEnter(Collider other)
    {
        // Any collider opens the door; no tag is checked.
        isOpened = true;
    }

    // trigger called when the object leaves the box collider of the door frame
    // NOTE: OnTriggerExit will not always be called if an object is destroyed while inside the collider
    private void OnTriggerExit(Collider cube)
    {
        // Any collider leaving closes the door.
        isOpened = false;
    }
}
