/*
 * Drives the example game through text commands passed to Game.Do, and checks both what it prints
 * to the console and the state of its scene objects, with one xUnit test per behaviour. The
 * constructor gives each test its own prefs file and a fresh Game.Start, and sends console output
 * into a StringWriter that Play slices per call. StartGame, Hit and Spawn build a controlled
 * field: spawners off, units at known points, and boulders placed by hand. Parallel runs are
 * switched off because Console.SetOut redirects one process-wide stream.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>
    /// A GUID name gives each test instance its own prefs file, so volumes and scores saved by one
    /// test never reach another; Dispose deletes it.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // Redirecting before Game.Start captures what the game prints on startup, such as the
        // intro sound the menu test looks for in the whole log.
        Console.SetOut(output);
        Game.Start(prefs);
    }

    public void Dispose() => File.Delete(prefs);

    // Types the lines into the example and returns what they printed.
    string Play(params string[] lines)
    {
        // Recording the length first means only text produced by these lines is returned, while
        // earlier output stays in the writer for tests that search the full log.
        int from = output.GetStringBuilder().Length;
        Array.ForEach(lines, Game.Do);
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// The lookup is by object name, so spawned objects must be asked for with their "(Clone)"
    /// suffix.
    /// </summary>
    static T Get<T>(string name) => Game.Find(name).GetComponent<T>();

    // Runs frames until done, and returns the game time that took.
    static float Until(Func<bool> done)
    {
        float start = Time.time;
        while (!done())
        {
            // Capping the loop at 60 game seconds turns a condition that is never met into a
            // failure instead of an endless loop.
            Assert.True(Time.time - start < 60, "timed out");
            // Each step advances 0.02 s, so returned durations are only accurate to about one
            // step; the timing tests allow roughly ±0.1 s for this.
            Game.Do("wait 0.02");
        }
        return Time.time - start;
    }

    // Starts a game with the chain at the centre and no new units; with one obstacle of the named kind, the chain out of its way, or with none.
    PlayerController StartGame(string obstacle = null)
    {
        Play("click Start");
        ObstacleSpawner obstacles = Get<ObstacleSpawner>("ObstacleSpawner");
        // With a name, only obstacles of that name survive. With null, the predicate is false for
        // each entry, so the list is untouched and the spawner is disabled on the next line.
        obstacles.PossibleObstacles.RemoveAll(o => obstacle != null && o.name != obstacle);
        obstacles.enabled = obstacle != null;
        Get<PlayerSpawner>("PlayerSpawner").enabled = false;
        PlayerController players = Get<PlayerController>("Players");
        // Colliders stay on only when no obstacle is requested, so Hit and recruitment can work;
        // with an obstacle they are off, so it cannot take units.
        players.Players.ForEach(p => p.GetComponent<BoxCollider2D>().enabled = obstacle == null);
        Play("wait 0.04");
        obstacles.enabled = false;
        // The head and the second unit are placed 2 units apart on the x axis, matching the
        // trailing distance the movement test expects.
        players.Players[0].transform.position = new Vector3(0, 0, 0);
        players.Players[1].transform.position = new Vector3(-2, 0, 0);
        return players;
    }

    // Sets a boulder, standing still, on the unit.
    void Hit(GameObject unit)
    {
        // The first wait lets the new boulder initialise before its first child is moved onto the
        // unit; the second wait lets the contact register.
        GameObject boulder = Object.Instantiate(Object.FindObjectOfType<ObstacleSpawner>().PossibleObstacles[2]);
        Play("wait 0.02");
        boulder.transform.GetChild(0).position = unit.transform.position;
        Play("wait 0.02");
    }

    GameObject Spawn(int kind, Vector3 at)
    {
        // kind indexes PossiblePlayers. The unit is placed at once without waiting a frame, so
        // callers wait before checking contact.
        GameObject unit = Object.Instantiate(Get<PlayerSpawner>("PlayerSpawner").PossiblePlayers[kind]);
        unit.transform.parent = Game.Find("Spawners").transform;
        unit.transform.position = at;
        return unit;
    }

    [Fact]
    public void MenuStartsWithTheIntroThenTheMusic()
    {
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Contains("sound: intro", output.ToString());
        // Together with the next check, this places the start of the music between 1.9 and 2.1 s
        // after the game starts.
        Assert.DoesNotContain("sound: music", Play("wait 1.9"));
        Assert.Contains("sound: music", Play("wait 0.2"));
    }

    [Fact]
    public void CursorShowsPressedWhileTheMouseIsHeld()
    {
        Assert.Contains("cursor: pressed", Play("mouse down"));
        Assert.Contains("cursor: default", Play("mouse up"));
    }

    [Fact]
    public void CreditsOpenAndCloseAndTheLinkOpens()
    {
        Play("click Credits");
        Assert.True(Get<Canvas>("CreditsCanvas").enabled && !Get<Canvas>("StartUI").enabled);
        Assert.Contains("open: https://example.com/", Play("click Link"));
        Play("click CloseCredits");
        Assert.True(!Get<Canvas>("CreditsCanvas").enabled && Get<Canvas>("StartUI").enabled);
    }

    [Fact]
    public void TutorialOpensTurnsItsPagesAndCloses()
    {
        Play("click Tutorial", "click Next", "click Next", "click Previous");
        Assert.True(Get<Canvas>("TutorialCanvas").enabled && !Get<Canvas>("StartUI").enabled);
        // Triggers acts as a page index that starts at 0: Next, Next, Previous gives 0 + 1 + 1 − 1
        // = 1.
        Assert.Equal("1", Get<Animator>("TutorialPages").Triggers);
        Assert.Equal("(17.78, -10.00)", Game.Find("Page2").transform.position.ToString());
        Play("click CloseTutorial");
        Assert.True(!Get<Canvas>("TutorialCanvas").enabled && Get<Canvas>("StartUI").enabled);
    }

    [Fact]
    public void SettingsPauseOfferTheMenuOutsideItResumeAndQuit()
    {
        Play("click Settings");
        // On the menu, opening settings pauses time and offers no BackToMenu button; the second
        // click closes the panel and restores a time scale of 1.
        Assert.True(Game.Find("SettingsPanel") != null && Time.timeScale == 0 && Game.Find("BackToMenu") == null);
        Play("click Settings");
        Assert.True(Game.Find("SettingsPanel") == null && Time.timeScale == 1);
        Play("click Start", "click Settings", "click BackToMenu");
        Assert.True(SceneManager.GetActiveScene().name == "Menu" && Game.Find("SettingsPanel") == null && Time.timeScale == 1);
        Assert.Contains("quit", Play("click Settings", "click Quit"));
    }

    [Fact]
    public void VolumesStartAt40PercentAndAreKept()
    {
        Play("click Settings");
        // The default slider value of 0.4 is shown as "40%".
        Assert.Equal("40%", Get<TextMeshProUGUI>("SoundText").text);
        Play("slide SoundSlider 0.75", "slide MusicSlider 0.2");
        Assert.True(MusicController.Instance.SoundVolume == 0.75f && MusicController.Instance.Music.volume == 0.2f);
        // Restarting with the same prefs file reloads the stored volumes, so 0.75 reads back as
        // "75%" and the music's 0.2 as "20%".
        Game.Start(prefs);
        Play("click Settings");
        Assert.Equal(0.75f, Get<Slider>("SoundSlider").value);
        Assert.Equal("75%", Get<TextMeshProUGUI>("SoundText").text);
        Assert.Equal("20%", Get<TextMeshProUGUI>("MusicText").text);
    }

    [Fact]
    public void ButtonsSoundOnHoverAndClickAndTheTitleSpeaks()
    {
        string heard = Play("click Credits");
        Assert.Contains("sound: hover", heard);
        Assert.Contains("sound: click", heard);
        Play("click CloseCredits");
        // The cry is chosen from six numbered sounds, so a pattern is matched instead of one name.
        Assert.Matches("sound: cry[1-6]", Play("click Title"));
    }

    [Fact]
    public void StartingPlacesTheChainAndStartsTheScore()
    {
        Play("click Start");
        Get<PlayerSpawner>("PlayerSpawner").enabled = false;
        Play("wait 0.02");
        List<GameObject> chain = Get<PlayerController>("Players").Players;
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.NotEqual("(0.00, 0.00)", chain[0].transform.position.ToString());
        // The starting chain of two units is recorded as the greatest chain as soon as the game
        // begins.
        Assert.Equal(2, PlayerPrefs.GetInt("GreatestChain"));
    }

    [Fact]
    public void TheHeadMovesWithinBoundsAndTheOthersTrail()
    {
        List<GameObject> chain = StartGame().Players;
        Play("axis 1 0", "wait 3");
        // Pushing right for 3 s stops the head at x = 8.25, the edge of the play area.
        Assert.Equal("(8.25, 0.00)", chain[0].transform.position.ToString());
        Assert.InRange((chain[0].transform.position - chain[1].transform.position).magnitude, 1.85f, 2.1f);
    }

    [Fact]
    public void ANewUnitComesEveryFiveSeconds()
    {
        Play("click Start");
        Get<ObstacleSpawner>("ObstacleSpawner").enabled = false;
        // Clones on a non-default layer are the spawned units; the obstacle spawner is disabled so
        // it adds nothing.
        Func<int> units = () => Engine.Objects.Count(g => g.name.EndsWith("(Clone)") && g.layer != 0);
        Play("wait 4.9");
        // One unit exists by 4.9 s, and the second arrives between 4.9 and 5.1 s.
        Assert.Equal(1, units());
        Play("wait 0.2");
        Assert.Equal(2, units());
    }

    [Fact]
    public void TouchingAUnitRecruitsIt()
    {
        PlayerController players = StartGame();
        float speed = players.Speed;
        // The scout is placed on the head so the two touch on the next frame.
        GameObject scout = Spawn(2, players.Players[0].transform.position);
        Assert.Contains("sound: recruit", Play("wait 0.02"));
        Assert.Equal(LayerMask.NameToLayer("CapturedPlayer"), scout.layer);
        // A recruited unit joins the chain, making three, raises the chain's speed and loses its
        // Rigidbody2D.
        Assert.True(players.Players.Count == 3 && players.Speed > speed && scout.GetComponent<Rigidbody2D>() == null);
        Assert.True(PlayerPrefs.GetInt("TotalRecruited") == 1 && PlayerPrefs.GetInt("GreatestChain") == 3);
    }

    [Fact]
    public void MovingObstaclesAreWarnedOfLoopTheirSoundAndLeave()
    {
        StartGame("Blade");
        Assert.True(Get<ObstacleSpawner>("ObstacleSpawner").ObstaclesPerSecond > 0.4f);
        AudioSource loop = MusicController.Instance.LoopSounds[0];
        // The expected order is: the warning mark appears, it is gone once the loop sound starts,
        // then the loop stops, and finally the blade clone is destroyed.
        Until(() => Game.Find("ExclamationMark(Clone)") != null);
        Until(() => loop.isPlaying);
        Assert.Null(Game.Find("ExclamationMark(Clone)"));
        Until(() => !loop.isPlaying);
        Until(() => Game.Find("Blade(Clone)") == null);
    }

    [Fact]
    public void MeteorsAreWarnedOfLandLeaveACraterAndGo()
    {
        StartGame("Meteor");
        FallingObstacle meteor = Get<FallingObstacle>("Meteor(Clone)");
        Assert.NotNull(Game.Find("ExclamationMark(Clone)"));
        Until(() => meteor.ChildObject.activeSelf);
        Assert.Null(Game.Find("ExclamationMark(Clone)"));
        Until(() => meteor.Crater.activeSelf);
        Assert.False(meteor.Meteor.activeSelf);
        Assert.Contains("sound: impact", output.ToString());
        // The meteor clone is removed about 3 s after its crater shows.
        Assert.InRange(Until(() => Game.Find("Meteor(Clone)") == null), 2.9f, 3.1f);
    }

    [Fact]
    public void AFallingEnemyAppearsThenLeavesACraterAndGoes()
    {
        StartGame("FallingEnemy");
        FallingEnemy enemy = Get<FallingEnemy>("FallingEnemy(Clone)");
        // The phases take about 2 s to appear, then 1 s to land, then 2 s to be removed.
        Assert.InRange(Until(() => enemy.ChildObject.activeSelf), 1.9f, 2.1f);
        Assert.Null(Game.Find("ExclamationMark(Clone)"));
        Assert.InRange(Until(() => enemy.Crater.activeSelf && !enemy.Meteor.activeSelf), 0.9f, 1.1f);
        Assert.InRange(Until(() => Game.Find("FallingEnemy(Clone)") == null), 1.9f, 2.1f);
    }

    [Fact]
    public void AHitUnitIsLostWithAShakeAndACry()
    {
        PlayerController players = StartGame();
        GameObject unit = players.Players[1];
        Hit(unit);
        Assert.Matches("sound: cry[1-6]", output.ToString());
        Assert.True(players.Players.Count == 1 && !unit.activeSelf);
        // The camera is displaced during the shake and back at the origin within 0.6 s.
        Assert.NotEqual("(0.00, 0.00)", Camera.main.transform.position.ToString());
        Play("wait 0.6");
        Assert.Equal("(0.00, 0.00)", Camera.main.transform.position.ToString());
    }

    [Fact]
    public void WhenTheChainIsGoneTheGameIsOverAndTheHighScoresAreKept()
    {
        PlayerController players = StartGame();
        Hit(players.Players[0]);
        // After the first hit the list shrinks, so index 0 again names the one remaining unit.
        Hit(players.Players[0]);
        Assert.Contains("sound: gameover", Play("wait 0.02"));
        Assert.True(Get<Canvas>("GameOverCanvas").enabled && Game.Find("Spawners") == null);
        Assert.All(MusicController.Instance.LoopSounds, s => Assert.False(s.isPlaying));
        // The lines are the chain of 2, no recruits, and a time of zero minutes, zero seconds and
        // some milliseconds.
        Assert.Matches("^Score\n2\n0\n00:00:[0-9]{3}$", Get<TextMeshProUGUI>("Score").text);
        // On the first game the high score is this score, only headed differently.
        Assert.Equal(Get<TextMeshProUGUI>("Score").text, Get<TextMeshProUGUI>("HighScore").text.Replace("High Score", "Score"));
        Play("click Retry");
        // Retry rebuilds the starting chain of two.
        Assert.True(!Get<Canvas>("GameOverCanvas").enabled && Get<PlayerController>("Players").Players.Count == 2);
        Game.Start(prefs);
        Assert.Equal(2, PlayerPrefs.GetInt("GreatestChain"));
    }

    [Fact]
    public void TutorialPagesStopAtTheFirstAndTheLast()
    {
        Play("click Tutorial", "click Previous");
        Assert.Equal("0", Get<Animator>("TutorialPages").Triggers);
        Play("click Next", "click Next", "click Next", "click Next", "click Next");
        Assert.Equal("4", Get<Animator>("TutorialPages").Triggers);
    }

    [Fact]
    public void ALoopSoundPlaysUntilTheLastThatStartedItStops()
    {
        MusicController music = MusicController.Instance;
        music.PlayLoopSound(12, 0, true);
        // Starts and stops are counted: two starts need two stops before the sound halts.
        music.PlayLoopSound(12, 0, true);
        music.PlayLoopSound(12, 0, false);
        Assert.True(music.LoopSounds[0].isPlaying);
        music.PlayLoopSound(12, 0, false);
        Assert.False(music.LoopSounds[0].isPlaying);
    }

    [Fact]
    public void AHighScoreStaysUntilBeatenAndTimesReadMinutesSecondsMilliseconds()
    {
        PlayerController players = StartGame();
        PlayerPrefs.SetInt("GreatestChain", 10);
        // 65.25 s reads as 01:05:250, that is 1 minute, 5 seconds and 250 ms; a chain of 2 does
        // not beat 10, so the stored values stay.
        PlayerPrefs.SetFloat("TimeSurvived", 65.25f);
        Hit(players.Players[0]);
        Hit(players.Players[0]);
        Play("wait 0.02");
        Assert.Equal("High Score\n10\n0\n01:05:250", Get<TextMeshProUGUI>("HighScore").text);
    }

    [Fact]
    public void AKnightsShieldBlocksOneHitAndThenNoMore()
    {
        PlayerController players = StartGame();
        // Placed on the head, the knight is recruited, making a chain of three.
        GameObject knight = Spawn(1, players.Players[0].transform.position);
        Play("wait 0.02");
        Hit(players.Players[1]);
        Assert.Contains("sound: block", output.ToString());
        // The blocked hit costs no unit, and the shield sprite is hidden.
        Assert.True(players.Players.Count == 3 && !knight.transform.GetChild(0).GetChild(0).GetChild(11).GetComponent<SpriteRenderer>().enabled);
        Hit(players.Players[1]);
        Assert.Equal(2, players.Players.Count);
    }

    [Fact]
    public void UncapturedUnitsAreHitButAKnightsShieldTakesTheFirst()
    {
        PlayerController players = StartGame();
        Vector3 away = new Vector3(0, 3, 0);
        GameObject knight = Spawn(1, away);
        Hit(knight);
        // A free knight survives its first hit, with its shield count down to 0; the second hit
        // removes it.
        Assert.True(knight.activeSelf && knight.GetComponent<ProtectsAgainstHit>().NumberLeft == 0);
        Hit(knight);
        Assert.False(knight.activeSelf);
        GameObject unit = Spawn(0, away);
        Hit(unit);
        Assert.False(unit.activeSelf);
    }

    [Fact]
    public void RemovingAUnitOutsideTheChainLeavesTheChainAlone()
    {
        PlayerController players = StartGame();
        // RemovePlayer returns true here although the unit never joined the chain, and the chain's
        // count is unchanged.
        Assert.True(players.RemovePlayer(Spawn(0, new Vector3(0, 3, 0))));
        Assert.Equal(2, players.Players.Count);
    }
}
