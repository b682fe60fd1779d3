/*
 * Runs the title menu. The left and right handlers move a wrapping selection index and show only
 * the matching highlight object. ObButtonSelect maps a menu number to a scene and stores the
 * chosen player count before loading the match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] SelectObject;

    //選択番号
    private int number;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ObButtonRight()
    {
        number++;
        // Wraps by array length: with 3 objects, index 2 moves to 0.
        if(number >= SelectObject.Length)
        {
            number = 0;
        }

        // The loop always visits indices 0 to 2, so SelectObject needs at least three entries, and
        // any beyond the third are never toggled.
        for(int i = 0; i < 3; i++)
        {
            if(i == number)
            {
                SelectObject[i].SetActive(true);
            }
            else
            {
                SelectObject[i].SetActive(false);
            }
        }
    }

    public void ObButtonLeft()
    {
        number--;
        if(number < 0)
        {
            // Wraps backward: index 0 moves to the last entry.
            number = SelectObject.Length - 1;
        }

        for(int i = 0; i < 3; i++)
        {
            if(i == number)
            {
                SelectObject[i].SetActive(true);
            }
            else
            {
                SelectObject[i].SetActive(false);
            }
        }
    }

    public void ObButtonSelect(int select)
    {
        // Values 1 and 2 both load MatchTest and differ only in the stored PlayerNumber; values
        // outside 1 to 4 do nothing.
        if(select == 1)
        {
            //シーン遷移
            PlayerPrefs.SetInt("PlayerNumber", 1);
            SceneManager.LoadScene("MatchTest");
        }
        if(select == 2)
        {
            //シーン遷移
            PlayerPrefs.SetInt("PlayerNumber", 2);
            SceneManager.LoadScene("MatchTest");
        }
        if(select == 3)
        {
            //Staffシーン遷移
            SceneManager.LoadScene("StaffScene");
        }
		if(select == 4)
		{
			//Manualシーン遷移
            SceneManager.LoadScene("ManualScene");
		}
    }
}
