/*
 * Each frame, unless GameManager reports a stop, this advances the shared clock, shows it as
 * MM:SS, and loads the game-over scene once it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour {


	[SerializeField]
    private Text timer;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		//メッセージが出ている間はタイマーストップ
		if(GameManager.GetInstance().IsGameStop())
		{
			return;
		}
		GameManager.GetInstance().TimeUpdate();
		// Example: 125.7 seconds gives 2 minutes and 5 seconds, shown as 02:05.
		int minutes = (int)(GameManager.GetInstance().GetGameTime() / 60f);
		int seconds = (int)(GameManager.GetInstance().GetGameTime() % 60f);
		timer.text = minutes.ToString().PadLeft(2,'0') + ":" + seconds.ToString().PadLeft(2,'0');

		if(GameManager.GetInstance().GetGameTime() <= 0f)
		{
			SceneManager.LoadScene("GameOverScene");
		}
	}
}
