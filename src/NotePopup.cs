using UnityEngine;
using UnityEngine.UI;

public class NotePopup : MonoBehaviour
{
    public GameObject image;

    // Start is called before the first frame update
    void Start()
    {
        // Starts hidden until a note is clicked.
        Hide();
    }

    public void Hide()
    {
        image.SetActive(false);
    }

    public void Show(Note paper)
    {
        // The sprite is set only when opening, so a second Show while open keeps the first note's
        // image.
        if(!image.activeInHierarchy)
        {
            image.SetActive(true);
            //set image to paper image
            image.GetComponent<Image>().sprite = paper.popupSprite;
        }

    }
}
