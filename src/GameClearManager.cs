using UnityEngine;
using UnityEngine.SceneManagement;

public class GameClearManager : MonoBehaviour
{
    // if the scene is game clear scene
    [HideInInspector]
    public bool inGameClearScene = true;

    // When the button "Next" is clicked,
    // go to the result scene
    public void OnNextButtonClick()
    {
        // Cleared before the scene load so other objects can tell the clear scene is being left.
        inGameClearScene = false;
        SceneManager.LoadScene("ResultScene");
    }


}
