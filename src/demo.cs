using UnityEngine;
using UnityEngine.SceneManagement;

public class demo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Any left click loads GameScene, which must be in the build settings.
        if(Input.GetMouseButtonDown(0))
        SceneManager.LoadScene("GameScene");
    }
}
