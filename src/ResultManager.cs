using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResultManager : MonoBehaviour
{
    [SerializeField]
    private Text mClearTime;

    // if the scene is result scene
    [HideInInspector]
    public bool inResultScene = true;

    // Use this for initialization
    void Start()
    {
        // Shows the remaining seconds saved by Player when the game was cleared.
        setClearTime();
    }

    // When the button "Return to the Title" is clicked,
    // exit this scenes
    public void OnReturnToTitleButtonClick()
    {
        inResultScene = false;
        SceneManager.LoadScene("TitleScene");
    }

    // リザルトだからprefsにクリアしまでにかかった時間セット
    public void setClearTime()
    {
        // GetInt gives 0 if no clear time was saved.
        mClearTime.text = PlayerPrefs.GetInt("ClearTime").ToString();
    }
}
