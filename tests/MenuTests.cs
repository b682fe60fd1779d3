/*
 * Walks the menu scenes by typing button presses, clicks and waits, then checks the fade alpha,
 * the visible pages, the loaded scene, the stored preferences, the mixer levels and the objects
 * that persist between scenes. Run always starts from a fresh game, so each test is independent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    private static float Alpha => Find("Fade").GetComponent<Image>().color.a;

    [Fact]
    public void LogoFadesInThenOutThenLoadsTitle()
    {
        Run("LogoScene", "wait 1.5");
        Assert.Equal(0.5f, Alpha, 2);
        Type("wait 2.5");
        Assert.Equal(0f, Alpha, 2);
        Type("wait 0.8");
        Assert.InRange(Alpha, 0.4f, 0.6f);
        Type("wait 0.68");
        // The load falls between 5.48 s, when LogoScene is still active, and 5.58 s, when
        // TitleScene is.
        Assert.Equal("LogoScene", Scene);
        Type("wait 0.1");
        Assert.Equal("TitleScene", Scene);
    }

    [Fact]
    public void TitlePagesWrapAndSelectChoosesTheScene()
    {
        Run("TitleScene", "press Left");
        // Left from the first page wraps round to Page3, and Right wraps back to Page1.
        Assert.Equal(new[] { "Page3" }, new[] { "Page1", "Page2", "Page3" }.Where(p => Find(p)));
        Type("press Right");
        Assert.True(Find("Page1") && !Find("Page3"));
        Type("press Select 7");
        // Select 7 chooses no page, so the title stays loaded.
        Assert.Equal("TitleScene", Scene);
        Type("press Select 2");
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerNumber"));
        Assert.Equal("MatchTest", Scene);
    }

    [Theory]
    [InlineData(3, "StaffScene")]
    [InlineData(4, "ManualScene")]
    public void StaffAndManualReturnToTitleOnClick(int select, string scene)
    {
        Run("TitleScene", "press Select " + select);
        Assert.Equal(scene, Scene);
        Type("click");
        Assert.Equal("TitleScene", Scene);
    }

    [Fact]
    public void QuitButtonEndsTheProgram()
    {
        Run("TitleScene", "press Quit");
        Assert.True(Game.Ended);
        // Carriage returns are removed so the check holds whichever line ending the writer uses.
        Assert.EndsWith("quit\n", Output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void SlidersSetTheMixerLevels()
    {
        Run("TitleScene", "press Music -20", "press Sfx -7.5");
        Scenes.Mixer.GetFloat("musicVol", out float music);
        Scenes.Mixer.GetFloat("sfxVol", out float sfx);
        Assert.Equal((-20f, -7.5f), (music, sfx));
    }

    [Fact]
    public void MusicSurvivesEverySceneLoad()
    {
        // The 6 s wait covers the logo's load at about 5.58 s. Title is then loaded twice in the
        // run, yet only one DontDestroy object is kept.
        Run("LogoScene", "wait 6", "press Select 3", "click");
        Assert.Equal("TitleScene", Scene);
        Assert.Single(Object.FindObjectsOfType<DontDestroy>());
    }

    [Fact]
    public void EveryLoadedSceneGetsOneActiveEventSystem()
    {
        Run("TitleScene", "press Select 4");
        Assert.Equal("ManualScene", Scene);
        // ManualScene ends up with exactly one input module, and that module has forceModuleActive
        // set.
        Assert.True(Assert.Single(Object.FindObjectsOfType<StandaloneInputModule>()).forceModuleActive);
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
    }
}
