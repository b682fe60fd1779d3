/*
 * While the mouse is held on this object, it hangs from the object named Guide without gravity.
 * Releasing the button unparents it and restores gravity.
 */
using UnityEngine;

public class PickupItem : MonoBehaviour
{
    public GameObject guide;

    
    void Start ()
    {
        guide = GameObject.Find("Guide");
    }

    private void OnMouseDown()
    {
       GetComponent<Rigidbody>().useGravity = false;
       transform.position = guide.transform.position;
       transform.localRotation = guide.transform.rotation;
       transform.SetParent(guide.transform);
    }

    private void OnMouseUp()
    {
        transform.parent = null;
        GetComponent<Rigidbody>().useGravity = true;
    }
}
