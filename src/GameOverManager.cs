using UnityEngine;
using UnityEngine.SceneManagement;


public class GameOverManager : MonoBehaviour
{
    // if the scene is game over scene
    [HideInInspector]
    public bool inGameOverScene = true;

    // When the button "Retry" is clicked,
    // Create a new game and exit this scenes
    public void OnRetryButtonClick()
    {
        // Retry loads "MatchTest", the scene the title uses to start a match.
        inGameOverScene = false;
        SceneManager.LoadScene("MatchTest");
    }

    // When the button "Return to the Title" is clicked,
    // exit this scenes
    public void OnReturnToTitleButtonClick()
    {
        // The flag is cleared before leaving the scene, just as for Retry.
        inGameOverScene = false;
        SceneManager.LoadScene("TitleScene");
    }
}
