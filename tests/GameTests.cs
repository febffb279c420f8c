/*
 * Exercises the game end to end under xUnit, driving it through Program.Run console commands such
 * as type, click, key, touch, release, toggle and wait, then reading object texts, the current
 * screen and static state back. Tests run one at a time because the engine, PlayerPrefs and the
 * redirected Console are process-wide. The helpers build on each other: Play starts a game and
 * yields the base centre, Steer holds a key until a cell offset from that centre is reached, and
 * Turns applies a command and reads the heading that follows. Distances are in cells of 0.2 units,
 * and Start reloads the scene without clearing PlayerPrefs, as a relaunch would.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SecretIO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the scene as the program does, with PlayerPrefs cleared, and plays it through the
// console's commands.
public class GameTests
{
    /// <summary>
    /// Collects everything printed, because the ad and URL stubs only print; the interstitial and
    /// rating tests search this text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Cleared only here, before the first load, so session count, scores and the controller
        // choice start empty; later Start calls inside a test keep them, which is how the relaunch
        // checks see values carry over.
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
        Start();
    }

    /// <summary>
    /// Also called mid-test to imitate relaunching the program over the same saved preferences.
    /// </summary>
    static void Start()
    {
        Engine.Load(Scene.Build);
        Engine.Step();
    }

    static void Do(params string[] commands)
    {
        // A command that Program.Run rejects fails the test with that command as the message.
        foreach (var command in commands)
            Assert.True(Program.Run(command), command);
    }

    /// <summary>
    /// First Transform whose object has that name; First throws when none matches.
    /// </summary>
    static GameObject Get(string name) { return Engine.All<Transform>().First(t => t.gameObject.name == name).gameObject; }
    static string Text(string name) { return Get(name).GetComponent<Text>().text; }
    static UIScreenType Screen { get { return UIScreenController.instance.CurrentScreenType; } }
    static Vector3 Position { get { return Engine.All<Player>().Last().transform.position; } }

    // Plays a game, and returns the centre of the base, left one frame before.
    static Vector3 Play()
    {
        Do("type nameInput Alice", "click playButton", "wait 0.02");
        // Steer and Turns measure from this point, so their cell offsets count from the base
        // centre.
        return Position - Vector3.up * 0.02f;
    }

    static void Until(Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            // Caps the wait at 5000 frames so a condition that never holds fails the test instead
            // of hanging it.
            Assert.True(frame < 5000);
            Engine.Step();
        }
    }

    // Steers with the given commands and checks the way the player then goes.
    static void Turns(int dx, int dy, params string[] commands)
    {
        Do(commands);
        Do("wait 0.2");
        var from = Position;
        Do("wait 0.06");
        // Rounding to two decimals makes a drift under 0.005 units count as no movement on that
        // axis, so only the real heading gives a sign of 1 or -1.
        Assert.Equal(dx, Math.Sign(Math.Round(Position.x - from.x, 2)));
        Assert.Equal(dy, Math.Sign(Math.Round(Position.y - from.y, 2)));
    }

    // Holds the key until the player reaches the given number of cells from where it started.
    static void Steer(string key, Vector3 start, float cellsX, float cellsY)
    {
        Do("key " + key);
        // Each cell is 0.2 units and both axes must be within 0.001; cellsX 2, cellsY 3 waits for
        // start plus (0.4, 0.6).
        Until(() => Math.Abs(Position.x - start.x - cellsX * 0.2f) < 0.001f && Math.Abs(Position.y - start.y - cellsY * 0.2f) < 0.001f);
    }

    [Fact]
    public void Launch_ShowsMainMenuAndCountsSessions()
    {
        Assert.Equal(UIScreenType.MainMenu, Screen);
        Assert.Equal("Highscore 0!", Text("highscoreText"));
        Assert.Equal("Last score 0!", Text("lastScoreText"));
        Assert.Equal("", Text("rankText"));
        Assert.Equal("landix.io", Get("nameInput").GetComponent<InputField>().text);
        Assert.Equal(1, UIScreenController.instance.SessionCount);
        // Reloading without clearing preferences makes the count rise to 2.
        Start();
        Assert.Equal(2, UIScreenController.instance.SessionCount);
    }

    [Fact]
    public void Play_PlacesBaseAndShowsLeaderboard()
    {
        Play();
        Assert.Equal(UIScreenType.Game, Screen);
        // Nine captured blocks are the starting base alone.
        Assert.Equal("9", Text("capturedBlocksText"));
        Assert.Equal("1", Text("playerRank"));
        Assert.Equal("Alice", Text("name1Text"));
        Assert.Equal("9", Text("score1Text"));
        // Cells 8 to 21 at 0.2 units each put x between 1.6 and 4.2.
        Assert.InRange(Position.x, 8 * 0.2f, 21 * 0.2f);
        Assert.Equal("Alice", Values.instance.PlayerName);
    }

    [Fact]
    public void Keys_CaptureTrailAndEnclosedCells()
    {
        var start = Play();
        // Taking the base as the 3 by 3 cells around start, the trail runs (0,2), (0,3), (1,3),
        // (2,3), (2,2), (2,1) and re-enters the base at (1,1), leaving (1,2) enclosed.
        Steer("W", start, 0, 3);
        Steer("D", start, 2, 3);
        Steer("S", start, 2, 1);
        Steer("A", start, 1, 1);
        // Six trail cells and the one they enclose join the base of nine.
        Assert.Equal("16", Text("capturedBlocksText"));
    }

    [Fact]
    public void Death_AtEdgeAndOnOwnTrail_BringsMenuBack()
    {
        Play();
        // With no key held the player keeps going up, and six seconds end the game at the edge.
        Do("wait 6");
        Assert.Equal(UIScreenType.MainMenu, Screen);
        Assert.Equal("Last score 9!", Text("lastScoreText"));
        Assert.Equal("Highscore 9!", Text("highscoreText"));
        Assert.Equal("Rank 1!", Text("rankText"));
        Assert.DoesNotContain("interstitial", output.ToString());

        var start = Play();
        Assert.Equal("9", Text("capturedBlocksText"));
        // The trail becomes (0,2), (0,3), (1,3), (1,2); key A then moves left from (1,2) onto
        // (0,2), the player's own trail, ending the game within 0.04 s.
        Steer("W", start, 0, 3);
        Steer("D", start, 1, 3);
        Steer("S", start, 1, 2);
        Do("key A", "wait 0.04");
        Assert.Equal(UIScreenType.MainMenu, Screen);
    }

    [Fact]
    public void LongGame_AsksForRatingThenShowsAdAfterLater()
    {
        PlayerPrefs.SetInt("Highscore", 20);
        // Scene.Set writes the named field on Values, here halving nothing known but giving a
        // playerSpeed of 0.1 before the game begins.
        Scene.Set(Values.instance, "playerSpeed", 0.1f);
        Play();
        Until(() => Screen == UIScreenType.MainMenu);
        Assert.Equal("Do you enjoy Landix.io?", Text("title"));
        // An ok to the first question followed by later leaves the status at Remind, with no ad
        // shown.
        Do("click okButton", "click laterButton");
        Assert.Equal(RatePopup.RatePopupStatus.Remind, RatePopup.RateStatus);
        Assert.DoesNotContain("interstitial", output.ToString());

        Play();
        Until(() => Screen == UIScreenType.MainMenu);
        // After the second game no rate popup appears, while an interstitial does.
        Assert.False(Get("RatePopup").activeSelf);
        Assert.Contains("interstitial ad shown", output.ToString());
    }

    [Fact]
    public void RateDialogs_EachAnswer()
    {
        // Each pair is the first answer, then the second; the first answer alone picks the
        // follow-up title.
        var answers = new[]
        {
            new[] { "okButton", "okButton" }, new[] { "okButton", "laterButton" },
            new[] { "okButton", "noButton" }, new[] { "noButton", "okButton" }
        };
        var results = new[] { RatePopup.RatePopupStatus.Rated, RatePopup.RatePopupStatus.Remind, RatePopup.RatePopupStatus.Never, RatePopup.RatePopupStatus.Never };
        for (int i = 0; i < answers.Length; i++)
        {
            RatePopup.ShowPopup();
            Do("click " + answers[i][0]);
            // A first ok (i from 0 to 2) leads to the review question; the first no (i 3) leads to
            // the feedback title.
            Assert.Equal(i < 3 ? "Would you rate and review?" : "We will make it better!", Text("title"));
            Do("click " + answers[i][1]);
            Assert.Equal(results[i], RatePopup.RateStatus);
            Assert.False(Get("RatePopup").activeSelf);
        }
        // Rating is seen only through the printed open line of the URL stub.
        Assert.Contains("open https://", output.ToString());
        // Expected to be today's date written as M/d/yyyy.
        Assert.Equal(DateTime.Now.ToString("M/d/yyyy"), RatePopup.RemindDate);
    }

    [Fact]
    public void Settings_ChoosesControllerAndDismissesHint()
    {
        Assert.True(Get("newControllerAlert").activeSelf);
        // Choosing a controller in settings is enough to hide the new-controller hint.
        Do("click settingsButton", "toggle dpadLeftToggle", "click backButton");
        Assert.False(Get("newControllerAlert").activeSelf);

        // After a relaunch the hint stays hidden and the chosen toggle is still on.
        Start();
        Assert.False(Get("newControllerAlert").activeSelf);
        Assert.True(Get("dpadLeftToggle").GetComponent<Toggle>().isOn);
        Play();
        Assert.True(Get("dpadCanvas").activeSelf && Get("dpadLeft").activeSelf);
        Assert.False(Get("dpadRight").activeSelf);
    }

    [Fact]
    public void Swipe_TurnsOnlyPastMinimumDistance()
    {
        Play();
        // A 30-pixel swipe keeps the way up while a 100-pixel one turns right, so the minimum
        // distance lies between them.
        Turns(0, 1, "touch 500 500", "touch 530 500", "release");
        Turns(1, 0, "touch 500 500", "touch 600 500", "release");
    }

    [Fact]
    public void DPadAndButtons_Turn_AndReversalIsIgnored()
    {
        Do("click settingsButton", "toggle dpadLeftToggle", "click backButton");
        // Each game starts at the base's centre going up, and turns a cell or two at a time.
        foreach (var game in new[]
        {
            new[] { ("touch 205 205", 0, 1), ("touch 100 200", -1, 0), ("click direction2", 0, 1), ("click direction1", 1, 0) },
            new[] { ("click direction4", 1, 0), ("click direction3", 0, -1), ("click direction2", 0, -1) },
            new[] { ("click direction5", -1, 0), ("click direction2", 0, 1), ("click direction0", -1, 0) }
        })
        {
            // The reload keeps the dpadLeft choice, since preferences are not cleared between
            // games.
            Start();
            Play();
            // direction2 turns up in the first and third games, so in the second, after direction3
            // turned down, it is a reversal and the way stays down.
            foreach (var (command, dx, dy) in game)
                Turns(dx, dy, command);
        }
    }

    [Fact]
    public void Loading_WhenNoBaseFits_ResetsAndTriesAgain()
    {
        // An area of 10 is set before the reset so the loading screen cannot place a base at
        // first.
        Scene.Set(Values.instance, "areaSize", 10);
        GridManager.instance.ResetGame();
        Do("click playButton");
        Assert.Equal(UIScreenType.Loading, Screen);
        // Enlarged while still loading, so the retry after the full-map message succeeds.
        Scene.Set(Values.instance, "areaSize", 30);
        Do("wait 1.9");
        Assert.Equal("Locating your base...", Text("loadingText"));
        Do("wait 0.2");
        Assert.Equal("Map is full. Joining new lobby..", Text("loadingText"));
        Do("wait 1");
        Assert.Equal(UIScreenType.Game, Screen);
    }

    [Fact]
    public void ScoreList_SortsHidesRowsAndZoomsWithScore()
    {
        Play();
        var scores = Engine.All<ScoreUIController>().Single();
        // Neither entry has id 0, the id used for Alice below, so the player's count and rank both
        // read 0.
        scores.UpdateScoreList(new List<ScoreInfo> { new ScoreInfo(1, "B", 5), new ScoreInfo(2, "C", 30) });
        Assert.Equal("C", Text("name1Text"));
        Assert.Equal("B", Text("name2Text"));
        // Only two rows are filled; the third row's text is faded to alpha 0.
        Assert.Equal(0, Get("name3Text").GetComponent<Text>().color.a);
        Assert.Equal("0", Text("capturedBlocksText"));
        Assert.Equal("0", Text("playerRank"));

        foreach (var step in new[] { (60, 6.25f), (500, 10f) })
        {
            scores.UpdateScoreList(new List<ScoreInfo> { new ScoreInfo(0, "Alice", step.Item1) });
            Do("wait 1");
            // Checked to three decimals after one second, once the camera has settled for that
            // score.
            Assert.Equal(step.Item2, Camera.main.orthographicSize, 3);
        }
    }
}
