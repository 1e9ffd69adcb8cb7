using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test a job, played from the example's scenes as a player would, then the rules those jobs rest on.
public class JobTests : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        Game.Start(prefs);
    }

    public void Dispose() => File.Delete(prefs);

    // Types the lines into the example and returns what they printed.
    string Play(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        Array.ForEach(lines, Game.Do);
        return output.ToString().Substring(from);
    }

    static T Get<T>(string name) => Game.Find(name).GetComponent<T>();

    // Runs frames until done, and returns the game time that took.
    static float Until(Func<bool> done)
    {
        float start = Time.time;
        while (!done())
        {
            Assert.True(Time.time - start < 60, "timed out");
            Game.Do("wait 0.02");
        }
        return Time.time - start;
    }

    // Starts a game with no new units; with only the named obstacle kind, the chain out of its way, or with none.
    PlayerController StartGame(string obstacle = null)
    {
        Play("click Start");
        ObstacleSpawner obstacles = Get<ObstacleSpawner>("ObstacleSpawner");
        obstacles.PossibleObstacles.RemoveAll(o => o.name != obstacle);
        obstacles.enabled = obstacle != null;
        Get<PlayerSpawner>("PlayerSpawner").enabled = false;
        PlayerController players = Get<PlayerController>("Players");
        players.Players.ForEach(p => p.GetComponent<BoxCollider2D>().enabled = obstacle == null);
        Play("wait 0.02");
        return players;
    }

    // Sets a boulder, standing still, on the unit.
    void Hit(GameObject unit)
    {
        GameObject boulder = Object.Instantiate(Object.FindObjectOfType<ObstacleSpawner>().PossibleObstacles[2]);
        Play("wait 0.02");
        boulder.transform.GetChild(0).position = unit.transform.position;
        Play("wait 0.02");
    }

    GameObject Spawn(int kind, Vector3 at)
    {
        GameObject unit = Object.Instantiate(Get<PlayerSpawner>("PlayerSpawner").PossiblePlayers[kind]);
        unit.transform.position = at;
        return unit;
    }

    [Fact]
    public void MenuStartsWithTheIntroThenTheMusic()
    {
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Contains("sound: intro", output.ToString());
        Assert.DoesNotContain("sound: music", Play("wait 1.9"));
        Assert.Contains("sound: music", Play("wait 0.2"));
    }

    [Fact]
    public void CursorShowsPressedWhileTheMouseIsHeld()
    {
        Assert.Contains("cursor: pressed", Play("mouse down"));
        Assert.Contains("cursor: default", Play("mouse up"));
    }
}
