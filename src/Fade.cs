using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    public enum FADE_MODE
    {
        FADE_IN,
        FADE_IN_END,
        FADE_OUT,
        FADE_OUT_END,
    }

    // The black image starts covering the screen.
    private FADE_MODE mMode = FADE_MODE.FADE_OUT_END;

    private float mFadeTime;

    private float mElapsed;

    /// <summary>
    /// FADE_IN clears the black image over the given seconds, FADE_OUT darkens it again.
    /// </summary>
    public void startFade(FADE_MODE mode, float time)
    {
        mMode = mode;
        mFadeTime = time;
        mElapsed = 0;
    }

    public FADE_MODE getFademode()
    {
        return mMode;
    }

    // Update is called once per frame
    void Update()
    {
        if (mMode != FADE_MODE.FADE_IN && mMode != FADE_MODE.FADE_OUT)
        {
            return;
        }

        mElapsed += Time.deltaTime;
        float rate = Mathf.Clamp01(mElapsed / mFadeTime);

        Image image = GetComponent<Image>();
        Color color = image.color;
        color.a = mMode == FADE_MODE.FADE_IN ? 1 - rate : rate;
        image.color = color;

        if (rate >= 1)
        {
            mMode = mMode == FADE_MODE.FADE_IN ? FADE_MODE.FADE_IN_END : FADE_MODE.FADE_OUT_END;
        }
    }
}
