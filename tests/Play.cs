using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh and types its commands, as a player would.</summary>
public abstract class Play
{
    protected readonly StringWriter Output = new StringWriter();
    protected readonly Game Game;

    protected Play() => Game = new Game(Output);

    protected void Run(string scene, params string[] commands)
    {
        Game.Start(scene);
        Type(commands);
    }

    protected void Type(params string[] commands)
    {
        foreach (string command in commands) Game.Do(command);
    }

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;

    protected static GameObject[] Players => GameObject.FindGameObjectsWithTag("Player");
}
