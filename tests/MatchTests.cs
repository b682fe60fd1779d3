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
        Assert.Equal(new[] { "(0.0, 1.0, 0.0)", "(-2.5, 1.0, 0.0)" }, Players.Select(p => At(p.transform.position)));
        Assert.All(Players, p => Assert.Equal(Player.Color.Red, p.GetComponent<Player>().color));
    }

    [Fact]
    public void MatchStartsOnlyOnceBothPlayersAreReady()
    {
        Run("MatchTest", "press Host", "hold W", "wait 1");
        Assert.True(Clock.IsGameStop() && Find("MatchingWindow") && Find("RedKey") && !Find("GreenKey"));
        Assert.Equal(1f, Players[0].transform.position.y);
        Assert.InRange(Players[0].transform.position.z, 0, 0.2f);

        Type("press Join 2", "wait 0.5");
        Assert.False(Find("MatchingWindow"));
        Assert.All(Players, p => Assert.Equal(Player.State.READY, p.GetComponent<Player>().m_State));
        Assert.True(Clock.IsGameStop());
        Assert.InRange(Players[1].transform.position.z, 0, 0.2f);

        Type("wait 0.6");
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
        Type("wait 178.2");
        Assert.Equal("00:00", TextOf("Timer"));
        Assert.Contains("scene GameOverScene", Output.ToString());

        Run("MatchTest", "press Host", "press Join 2", "wait 2.9");
        Assert.Equal("02:58", TextOf("Timer"));
    }

    [Fact]
    public void RemoteCopiesAreOffAndTheLocalPlayerPausesWithoutFocus()
    {
        Run("MatchTest", "press Host");
        var remote = new NetworkConnection();
        Object.FindObjectOfType<MyNetworkManager>().OnClientSceneChanged(remote);
        Type("wait 0.1");
        GameObject local = NetworkServer.connections[0].playerControllers[0].gameObject;
        Assert.Equal(new[] { true, false }, Players.Select(p => p.GetComponent<FirstPersonController>().enabled));
        Assert.False(remote.playerControllers[0].gameObject.transform.Find("FirstPersonCharacter").GetComponent<Camera>().enabled);

        Type("focus off");
        Assert.False(local.GetComponent<FirstPersonController>().enabled || local.transform.Find("FirstPersonCharacter").GetComponent<Camera>().enabled);
        Type("focus on");
        Assert.True(local.GetComponent<FirstPersonController>().enabled && local.transform.Find("FirstPersonCharacter").GetComponent<Camera>().enabled);
        Assert.False(remote.playerControllers[0].gameObject.GetComponent<FirstPersonController>().enabled);
    }

    private static string At(Vector3 v) => $"({v.x:0.0}, {v.y:0.0}, {v.z:0.0})";
}
