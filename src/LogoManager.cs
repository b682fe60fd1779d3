/*
 * Fades the logo in over 3 seconds and waits out a 4-second count, then fades out over 1.5 seconds
 * and loads the title scene.
 */
using  UnityEngine.SceneManagement;
using UnityEngine;

public class LogoManager : MonoBehaviour
{
	[SerializeField]
	private Fade mFade;
	private float mTime = 4;
    // Use this for initialization
    void Start()
    {
		mFade.startFade(Fade.FADE_MODE.FADE_IN,3);
    }

    // Update is called once per frame
    void Update()
    {
		//時間が経ったらフェードアウト
		//終わったらシーン遷移
		if(mTime < 0)
		{
			// If the fade-in is still running when the count ends, the fade-out waits for it.
			if(mFade.getFademode() == Fade.FADE_MODE.FADE_IN_END)
			{
				mFade.startFade(Fade.FADE_MODE.FADE_OUT,1.5f);
			}
		}
		else
		{
			mTime -= Time.deltaTime;
		}

		if(mFade.getFademode() == Fade.FADE_MODE.FADE_OUT_END)
		{
       		 SceneManager.LoadScene("TitleScene");
			
		}
    }
}
