/*
 * Shows this note's sprite in a popup while the player stands in its trigger and holds the left
 * mouse button, and disables the first-person controller for that time. Leaving the trigger hides
 * the popup.
 */
using UnityEngine;

public class Note : MonoBehaviour
{
    public NotePopup notePopup;
    public Sprite popupSprite;

    private bool isNearNote;

    // Start is called before the first frame update
    void Start()
    {
        isNearNote = false;
        // If no sprite is assigned, the note falls back to its own SpriteRenderer's sprite.
        if (popupSprite == null)
            popupSprite = GetComponent<SpriteRenderer>().sprite;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
            isNearNote = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            isNearNote = false;
            notePopup.Hide();
        }
    }

    private void Update()
    {
        if (isNearNote && Input.GetMouseButtonDown(0))
        {
            notePopup.Show(this);
            LockCamera(true);
        }
        else if (isNearNote && Input.GetMouseButtonUp(0))
        { 
            notePopup.Hide();
            LockCamera(false);
        }
    }

    private void LockCamera(bool locked)
    {
        if(locked)
        {
            // Looks up the object named "Player" on each call, not the collider that entered the
            // trigger.
            GameObject.Find("Player").GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = false;
        }
        else
        {
            GameObject.Find("Player").GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = true;
        }
    }

}
