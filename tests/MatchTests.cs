/*
 * Plays networked matches as host plus a joining client and checks spawning, the ready and start
 * states, the countdown clock, carrying items, the door code panel and the end scenes. StartMatch
 * and OpenCodePanel replay a fixed opening, so their timings and routes must stay in step with the
 * scene. GameManager.GetInstance supplies the clock these tests read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class MatchTests : Play
{
    private static GameManager Clock => GameManager.GetInstance();

    [Fact]
    public void EachClientSpawnsAtTheStartByItsPlayerNumber()
    {
        Run("TitleScene", "press Select 1", "press Host", "press Join 2", "wait 0.1");
        // At prints one decimal, so small float drift cannot break the comparison: player 1 spawns
        // at the origin and player 2 at x −2.5.
        Assert.Equal(new[] { "(0.0, 1.0, 0.0)", "(-2.5, 1.0, 0.0)" }, Players.Select(p => At(p.transform.position)));
        Assert.All(Players, p => Assert.Equal(Player.Color.Red, p.GetComponent<Player>().color));
    }

    [Fact]
    public void MatchStartsOnlyOnceBothPlayersAreReady()
    {
        Run("MatchTest", "press Host", "hold W", "wait 1");
        Assert.True(Clock.IsGameStop() && Find("MatchingWindow") && Find("RedKey") && !Find("GreenKey"));
        // With only the host present, holding W for a second moves it at most 0.2, so it cannot
        // walk while the match waits.
        Assert.Equal(1f, Players[0].transform.position.y);
        Assert.InRange(Players[0].transform.position.z, 0, 0.2f);

        Type("press Join 2", "wait 0.5");
        Assert.False(Find("MatchingWindow"));
        // Half a second after the join both players are READY, yet the clock has not started.
        Assert.All(Players, p => Assert.Equal(Player.State.READY, p.GetComponent<Player>().m_State));
        Assert.True(Clock.IsGameStop());
        Assert.InRange(Players[1].transform.position.z, 0, 0.2f);

        Type("wait 0.6");
        // By 1.1 s after the join both players are START. After another second player 2 has walked
        // 4 to 6 units.
        Assert.All(Players, p => Assert.Equal(Player.State.START, p.GetComponent<Player>().m_State));
        Assert.False(Clock.IsGameStop());
        Type("wait 1");
        Assert.InRange(Players[1].transform.position.z, 4, 6);
    }

    [Fact]
    public void ClockCountsDownWhileRunningAndEndsTheGameAtZero()
    {
        Run("MatchTest", "press Host", "press Join 2", "wait 0.9");
        Assert.Equal("03:00", TextOf("Timer"));
        Type("wait 2");
        Assert.Equal("02:58", TextOf("Timer"));
        // 0.9 + 2 + 178.2 = 181.1 s after the join, which is past the three minutes, so the game
        // is over.
        Type("wait 178.2");
        Assert.Equal("GameOverScene", Scene);

        Type("press Retry", "press Host", "press Join 2", "wait 2.9");
        // After Retry the clock starts again from 03:00 instead of carrying over, so 2.9 s in it
        // shows 02:58.
        Assert.Equal("02:58", TextOf("Timer"));
    }

    [Fact]
    public void RemoteCopiesAreOffAndTheLocalPlayerPausesWithoutFocus()
    {
        Run("MatchTest", "press Host");
        var remote = new NetworkConnection();
        // Passing a fresh connection to OnClientSceneChanged adds a second player that stands in
        // for a remote client. Its controller and camera are off, while the host's own player from
        // connections[0] stays on.
        Object.FindObjectOfType<MyNetworkManager>().OnClientSceneChanged(remote);
        Type("wait 0.1");
        GameObject local = NetworkServer.connections[0].playerControllers[0].gameObject;
        Assert.Equal(new[] { true, false }, Players.Select(p => p.GetComponent<FirstPersonController>().enabled));
        Assert.False(Eye(remote.playerControllers[0].gameObject).enabled);

        Type("focus off");
        Assert.False(local.GetComponent<FirstPersonController>().enabled || Eye(local).enabled);
        Type("focus on");
        // Focus coming back turns on only the local player's controller and camera; the remote
        // copy stays off.
        Assert.True(local.GetComponent<FirstPersonController>().enabled && Eye(local).enabled);
        Assert.False(remote.playerControllers[0].gameObject.GetComponent<FirstPersonController>().enabled);
    }

    [Fact]
    public void FacedItemFollowsTheGuideWhileTheButtonIsHeld()
    {
        StartMatch("hold W", "wait 0.2", "release W", "mouse down", "wait 0.5");
        Transform item = Find("Item1").transform;
        Assert.Equal("Guide", item.parent.gameObject.name);
        Assert.Equal(At(item.parent.position), At(item.position));
        Assert.False(item.GetComponent<Rigidbody>().useGravity);
        Type("mouse up");
        Assert.True(item.parent == null && item.GetComponent<Rigidbody>().useGravity);

        // Player 2 now faces it, and holds it at its own guide.
        Type("hold D", "wait 0.5", "release D", "mouse down");
        // Player 2's turn leaves it facing the dropped item, which then hangs from player 2's own
        // Guide.
        Assert.Equal(Players[1].transform.Find("Guide"), item.parent);
    }

    [Fact]
    public void ClearKeyStopsThePlayersAndSavesTheRemainingSeconds()
    {
        StartMatch("wait 1");
        // The behaviours are collected before Q, because the scene change that follows removes the
        // players from any search.
        Behaviour[] parts = Players.SelectMany(p => new Behaviour[] { p.GetComponent<FirstPersonController>(), Eye(p) }).ToArray();
        Type("key Q");
        Assert.Equal("GameClearScene", Scene);
        Assert.All(parts, part => Assert.False(part.enabled));
        // ClearTime holds the whole seconds left on the clock when Q was pressed.
        Assert.Equal(178, PlayerPrefs.GetInt("ClearTime"));
    }

    [Fact]
    public void RightDoorCodeClearsTheGame()
    {
        OpenCodePanel();
        // While the code panel is open no object carries the Player tag, and the cursor and the
        // CodeCamera are shown instead.
        Assert.Empty(Players);
        Assert.True(Cursor.visible && Find("CodeCamera"));
        Assert.All(new[] { "Dial1", "Dial2", "Dial3" }, dial => Assert.Equal("0", TextOf(dial)));
        // Six presses of B and five of N leave the dials at the right code, and Space submits it.
        Type(Enumerable.Repeat("key B", 6).Concat(Enumerable.Repeat("key N", 5)).Append("key Space").ToArray());
        Assert.Equal("GameClearScene", Scene);
        // The range allows for the time the walk to the door took off the clock.
        Assert.InRange(PlayerPrefs.GetInt("ClearTime"), 170, 179);
    }

    [Fact]
    public void CodeKeysDoNothingBeforeThePanelIsOpened()
    {
        StartMatch("key Space", "key B");
        // Code keys pressed before the panel is open must leave no error in the output.
        Assert.DoesNotContain("error", Output.ToString());
    }

    [Fact]
    public void DialsWrapAndAWrongCodeClosesThePanel()
    {
        OpenCodePanel("press Down1");
        // Dials wrap in both directions: down from 0 gives 9 and up from 9 gives 0.
        Assert.Equal("9", TextOf("Dial1"));
        Type("press Up1");
        Assert.Equal("0", TextOf("Dial1"));
        // Dial1 at 1 with the others at 0 is a wrong code. The panel closes and the match goes on
        // with both players back.
        Type("press Up1", "press Enter");
        Assert.Equal("MatchTest", Scene);
        Assert.False(Find("System") || Find("CodeCamera") || Cursor.visible);
        Assert.Equal(2, Players.Length);
    }

    [Fact]
    public void GameClearNextShowsTheResultWhoseTitleReturns()
    {
        Run("GameClearScene", "press Next");
        Assert.Equal("ResultScene", Scene);
        PlayerPrefs.SetInt("ClearTime", 123);
        // ResultScene is loaded again after the preference is set, so that its script reads the
        // new value when the scene starts.
        Run("ResultScene");
        Assert.Equal("123", TextOf("ClearTime"));
        Type("press Title");
        Assert.Equal("TitleScene", Scene);
    }

    [Theory]
    [InlineData("Retry", "MatchTest")]
    [InlineData("Title", "TitleScene")]
    public void GameOverButtonsLoadTheirScenes(string button, string scene)
    {
        Run("GameOverScene", "press " + button);
        Assert.Equal(scene, Scene);
    }

    private void StartMatch(params string[] commands)
    {
        // 1.1 s after the join both players are in START, so the commands that follow act on a
        // running match.
        Run("MatchTest", "press Host", "press Join 2", "wait 1.1");
        Type(commands);
    }

    // Player 1 walks to the Door and clicks it.
    private void OpenCodePanel(params string[] commands)
    {
        // Player 1 walks right and then forward to reach the Door and clicks it, which opens the
        // code panel.
        StartMatch("hold D", "wait 0.8", "release D", "hold W", "wait 0.2", "release W", "click");
        Type(commands);
    }

    /// <summary>
    /// The player's view is the Camera on its child named FirstPersonCharacter.
    /// </summary>
    private static Camera Eye(GameObject player) => player.transform.Find("FirstPersonCharacter").GetComponent<Camera>();

    private static string At(Vector3 v) => $"({v.x:0.0}, {v.y:0.0}, {v.z:0.0})";
}
