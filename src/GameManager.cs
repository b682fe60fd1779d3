/*
 * Keeps one shared match clock and a pause flag behind a static instance; Timer advances it each
 * frame, Player reads it on a clear, and NewGame swaps the instance to reset both.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    private static GameManager instance = new GameManager();
    [SerializeField]
    private bool isGameStop;

	[SerializeField]
	private float time = 180;

	public GameManager()
	{

	}

    public static GameManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Each new match gets a new clock, back at 3:00.
    /// </summary>
    public static void NewGame()
    {
        instance = new GameManager();
    }

    public bool IsGameStop()
    {
        return isGameStop;
    }

    public void GameStop(bool is_stop)
    {
        isGameStop = is_stop;

    }

    public float GetGameTime()
    {
        return time;
    }

    public void TimeUpdate()
    {
        // Counts down by frame time and stops at zero instead of going negative.
        time -= 1*Time.deltaTime;
        if (time < 0)
        {
            time = 0;
        }
    }

 
}
