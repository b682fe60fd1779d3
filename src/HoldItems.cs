using UnityEngine;

public class HoldItems : MonoBehaviour
{
    // the item that is held
    [SerializeField]
    private GameObject item;

    // object that the item will be held relative to
    public Transform guide;

    /// <summary>
    /// True while nothing is held: a click picks up when true and drops when false.
    /// </summary>
    [SerializeField]
    private bool canHold = true;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!canHold)
            {
                Drop();
            }
            else
            {
                Pickup();
            }
        }

        // The held item is snapped to the guide every frame while carried.
        if (!canHold && item)
        {
            // constantly update the items position to simulate it being held
            item.transform.position = guide.position;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // check if the object (item) is something that we care about, if it is check if we are holding something, if we are not, set the item
        if (other.gameObject.CompareTag("Item") && !item)
        {
            item = other.gameObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // forget the item when it leaves the trigger and we are not holding it
        if (other.gameObject.CompareTag("Item") && canHold)
        {
            item = null;
        }
    }

    // this function will pickup the item and place it inside our guide
    private void Pickup()
    {
        // A click with no item in the trigger does nothing, and canHold stays true.
        if (!item)
        {
            return;
        }

        item.transform.SetParent(guide);                                // sets the parent to the guide transform
        // Needs a Rigidbody on every object tagged Item.
        item.GetComponent<Rigidbody>().useGravity = false;                      // sets the gravity of the object
        item.transform.localRotation = this.transform.rotation;         // updates the rotation so it matches that of the player
        item.transform.position = guide.position;                       // updates the position so it matches that of the player
        canHold = false;
    }

    private void Drop()
    {
        if (!item)
        {
            return;
        }

        item.GetComponent<Rigidbody>().useGravity = true;       // set the gravity of the object to true
        item = null;                                            // we are not longer holding anything
        // Assumes the held item is the guide's first child; it is detached through the guide
        // because the item reference is already cleared.
        guide.GetChild(0).parent = null;                        // set the parent to null of the child object of the guide
        canHold = true;
    }
}
