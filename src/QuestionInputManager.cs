/*
 * Runs the answer panel opened at the door. ActionStart shows the panel and its own camera, hides
 * every Player-tagged object, and places and resets three spinners. While the panel is active, B,
 * N and M step the spinners and Space submits. Submitting joins the three indices into a string,
 * and on a match it tells each saved player to clear. Any answer then closes the panel, brings the
 * players back and hides the cursor. ActionStart has to run before a submit, because it fills the
 * player list.
 */
using UnityEngine;

public class QuestionInputManager : MonoBehaviour
{
    [SerializeField]
    private GameObject system;

    [SerializeField]
    private GameObject[] questionInput;

    [SerializeField]
    private Vector3[] InputPositionOne;

    [SerializeField]
    private Vector3[] InputPositionTwo;

    [SerializeField]
    private Vector3[] InputPositionThree;

    [SerializeField]
    public InputStyle[] inputStyle;

    [SerializeField]
    private GameObject camera;

    /// <summary>
    /// Kept from ActionStart, because the players are inactive while the panel is open and a tag
    /// search would not find them then.
    /// </summary>
    private GameObject[] playerList;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The keys work only while the panel is open.
        if (!system.activeSelf)
        {
            return;
        }

        // Each key only steps its spinner upward, wrapping at the end of the list.
        if (Input.GetKeyDown(KeyCode.B))
        {
            questionInput[0].GetComponent<QuestionInput>().OnButtonInputUp();
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            questionInput[1].GetComponent<QuestionInput>().OnButtonInputUp();
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            questionInput[2].GetComponent<QuestionInput>().OnButtonInputUp();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            OnButtonInputEnter();
        }
    }

    public void OnButtonInputEnter()
    {
        string anser = string.Empty;
        for(int i = 0; i < 3; i++)
        {
            // Each index is appended as decimal text, so indices 6, 5 and 0 make the string 650;
            // an index of 10 or more adds two characters.
            anser += questionInput[i].GetComponent<QuestionInput>().GetNumber();
        }
        // Only the exact string matches; a wrong answer just closes the panel below.
        if(anser == "650")
        {
            //全員gameClearの命令を出す
            foreach(GameObject p in playerList)
            {
                // Runs while the players are still hidden, before they are reactivated below.
                p.GetComponent<Player>().EndColl();
            }
        }

        // Right or wrong, control goes back: the panel camera goes off and the players come back
        // on.
        camera.SetActive(false);
        foreach (GameObject p in playerList)
        {
            p.SetActive(true);
        }

        system.SetActive(false);
        Cursor.visible = false;
    }

    public void ActionStart(int question_id = 1)
    {
        system.SetActive(true);
        // Searched before hiding, since inactive objects are not returned by a tag search.
        playerList = GameObject.FindGameObjectsWithTag("Player");
        foreach(GameObject p in playerList)
        {
            p.SetActive(false);
        }

        camera.SetActive(true);
        Cursor.visible = true;

        // Question ids 1 to 6 all do the same thing: the three-spinner layout and the digit list,
        // and num < i is never true for i below 3, so all three spinners stay shown. Any other id
        // activates the spinners without moving or resetting them.
        int num = 3;
        for (int i = 0; i < 3; i++)
        {
            questionInput[i].SetActive(true);
            if(question_id == 1)
            {
                num = 3;
                questionInput[i].transform.localPosition = GetPosition(num, i);
                questionInput[i].GetComponent<QuestionInput>().Init("Number");
                if (num < i)
                {
                    questionInput[i].SetActive(false);
                }
            }

            if(question_id == 2)
            {
                num = 3;
                questionInput[i].transform.localPosition = GetPosition(3, i);
                questionInput[i].GetComponent<QuestionInput>().Init("Number");
                if (num < i)
                {
                    questionInput[i].SetActive(false);
                }
            }

            if(question_id == 3)
            {
                num = 3;
                questionInput[i].transform.localPosition = GetPosition(3, i);
                questionInput[i].GetComponent<QuestionInput>().Init("Number");
                if (num < i)
                {
                    questionInput[i].SetActive(false);
                }
            }

            if(question_id == 4)
            {
                num = 3;
                questionInput[i].transform.localPosition = GetPosition(3, i);
                questionInput[i].GetComponent<QuestionInput>().Init("Number");
                if (num < i)
                {
                    questionInput[i].SetActive(false);
                }
            }

            if(question_id == 5)
            {
                num = 3;
                questionInput[i].transform.localPosition = GetPosition(3, i);
                questionInput[i].GetComponent<QuestionInput>().Init("Number");
                if (num < i)
                {
                    questionInput[i].SetActive(false);
                }
            }

            if(question_id == 6)
            {
                num = 3;
                questionInput[i].transform.localPosition = GetPosition(3, i);
                questionInput[i].GetComponent<QuestionInput>().Init("Number");
                if (num < i)
                {
                    questionInput[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Picks the layout table for num spinners and falls back to the three-spinner table for any
    /// value other than 1 or 2; i indexes that table, so each table needs an entry per spinner.
    /// </summary>
    private Vector3 GetPosition(int num, int i)
    {
        if(num == 1)
        {
            return this.InputPositionOne[i];
        }
        if(num == 2)
        {
            return this.InputPositionTwo[i];
        }
        return this.InputPositionThree[i];
    }

}
