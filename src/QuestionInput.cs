/*
 * Works one spinner of the answer panel. Init picks a symbol list by name and shows its first
 * entry, and the up and down handlers step through the list with wraparound. GetNumber returns the
 * current index, which QuestionInputManager joins into the answer.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestionInput : MonoBehaviour
{

    //表示変更用の番号
    private int number;

    [SerializeField]
    private Text drwaText;

    //表示する文字列
    private string[] drawString;

    //入力する可能性のある文字
    [SerializeField]
    private string[] numberString;
    [SerializeField]
    private string[] markString;

    // Use this for initialization
    public void Init(string name)
    {
        number = 0;
        // Names other than Number and Mark keep whatever list was set before; the index still
        // resets to 0.
        if (name == "Number")
        {
            drawString = numberString;
        }
        else if(name == "Mark")
        {
            drawString = markString;
        }
        drwaText.text = drawString[number];
    }

    // Update is called once per frame
    void Update()
    {
    }

    //上
    public void OnButtonInputUp()
    {
        number++;
        // Wraps forward: with 10 entries, index 9 goes to 0.
        if(number >= drawString.Length)
        {
            number = 0;
        }

        //表示の変更
        drwaText.text = drawString[number];
    }

    //下
    public void OnButtonInputDown()
    {
        number--;
        if(number < 0)
        {
            // Wraps backward: index 0 goes to the last entry.
            number = drawString.Length - 1;
        }

        //表示の変更
        drwaText.text = drawString[number];
    }

    public int GetNumber()
    {
        return number;
    }
}

public class InputStyle
{
    [SerializeField]
    public int i;

    public InputStyle()
    {

    }
}
