/*
 * Drives the game as the start does, through Program.Register and Program.Run, and checks
 * component fields, played sounds and drawn lines. Helpers cut the setup short: StartGame reaches
 * the game scene, Drop places a Spawner prefab clone instead of waiting for a random spawn, and
 * LoseAt ends a round. Waits count frames of 1/60 s, so 60 frames is one second of game time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Every test runs the scenes that the start builds, frame by frame on the Unity stand-in; the
// engine is one static world, so the tests of this class run one after another.
public class GameTests
{
    /// <summary>
    /// Both search only objects active in the hierarchy, so hidden prefabs and the other scene's
    /// objects are never found.
    /// </summary>
    static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
    static T[] FindAll<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>
    /// Register builds the menu, "start" calls MenuSpawner.StartGame and runs a frame, and "wait 1"
    /// runs one more; the screen of that last frame is returned for PanelAndTrackFitTheView.
    /// </summary>
    static string StartGame()
    {
        Program.Register();
        Program.Run("start");
        return Program.Run("wait 1");
    }

    // A piece made from the Spawner's prefab, as the Spawner makes it, at a chosen place.
    static GameObject Drop(GameObject prefab, float x, float y)
    {
        // The clone is active although the prefab is hidden, and setting position converts to the
        // Spawner's space, so (0, -3) is stored as (0, -9) under the Spawner at (0, 6).
        GameObject piece = UnityEngine.Object.Instantiate(prefab, Find<Spawner>().transform);
        piece.transform.position = new Vector3(x, y, 0);
        return piece;
    }

    // What the speaker played while the command ran.
    static string Played(string command)
    {
        // The stub's AudioSource.Play writes to the console, so output is captured only for this
        // command and the console is put back.
        TextWriter screen = Console.Out;
        StringWriter speaker = new StringWriter();
        Console.SetOut(speaker);
        Program.Run(command);
        Console.SetOut(screen);
        return speaker.ToString();
    }

    static string Digits(Score s) => string.Concat(new[] { s.thousandss, s.hundredss, s.tenss, s.oness }.Select(r => r.sprite.name));

    // Digit labels are placed least significant first.
    static string Label(Transform label) => string.Concat(label.Cast<Transform>().Reverse().Select(t => t.GetComponent<Image>().sprite.name));

    static (string, string, string, string) GameOverMenu(PauseMenu pause)
    {
        string heads = string.Concat(pause.heads.Select(h => h.activeSelf ? "1" : "0"));
        return (Label(pause.score_label), Label(pause.best_score_label), heads, pause.review.sprite.name);
    }

    // Three dust hits at the given score, a moment after the round began.
    static void LoseAt(int points)
    {
        // The three dust pieces start at Eric's x, one above another, one for each heart; 60
        // frames give them a second to fall.
        Find<Score>().score = points;
        foreach (float y in new[] { -3f, -2.5f, -2 })
            Drop(Find<Spawner>().dust_prefab, Find<EricPosition>().transform.position.x, y);
        Program.Run("wait 60");
    }

    [Fact]
    public void StartMenuRainsTurningChex()
    {
        Program.Register();
        Program.Run("wait 2");
        MenuChex first = Find<MenuChex>();
        Vector3 start = first.transform.position;
        float turn = first.transform.localEulerAngles.z;
        Assert.InRange(start.x, -8, 8);
        Assert.NotNull(first.GetComponent<Image>().sprite);
        Program.Run("wait 65");
        Assert.Equal(2, FindAll<MenuChex>().Length);
        Assert.True(first.transform.position.y < start.y);
        Assert.NotEqual(turn, first.transform.localEulerAngles.z);
        // The waits add up to 2 + 65 + 430 = 497 frames, about 8.3 s, past the kill_time of 8 set
        // in Program.Menu.
        Program.Run("wait 430");
        Assert.DoesNotContain(first, FindAll<MenuChex>());
    }

    [Fact]
    public void StartReplacesTheMenuWithTheGame()
    {
        StartGame();
        Assert.Null(Find<MenuSpawner>());
        Assert.Equal("(0, -5)", ((Vector2)Find<EricPosition>().transform.position).ToString());
        Assert.Equal("----", Digits(Find<Score>()));
    }

    [Fact]
    public void KeysAndTouchesSteerEricInsideTheView()
    {
        StartGame();
        EricPosition eric = Find<EricPosition>();
        Transform t = eric.transform;
        // At base_speed 4, 30 frames move 4 × 30 / 60 = 2 units; 15 frames of touch then move 1
        // unit, left or right by which half of the 1920-pixel screen is touched.
        Program.Run("right 30");
        Assert.Equal(2, t.position.x, 3);
        Assert.True(t.localScale.x > 0);
        Assert.True(Find<Spawner>().active);
        Assert.False(eric.instructions.activeSelf || eric.arrowl.activeSelf || eric.arrowr.activeSelf);
        Program.Run("touch 100 15");
        Assert.Equal(1, t.position.x, 3);
        Assert.True(t.localScale.x < 0);
        Program.Run("touch 1800 15");
        Assert.Equal(2, t.position.x, 3);
        Assert.True(t.localScale.x > 0);
        // At the edge he may stop up to one frame's move short, at most max_speed / 60.
        Program.Run("left 300");
        // 8.89 is the camera's half-width, 5 × 1920 / 1080.
        Assert.InRange(t.position.x, -8.89f, -8.89f + eric.max_speed / 60);
        Program.Run("touch 1800 300");
        Assert.InRange(t.position.x, 8.89f - eric.max_speed / 60, 8.89f);
    }

    [Fact]
    public void MoveWithTheGameOverMenuOpenStartsNothing()
    {
        StartGame();
        Find<PauseMenu>().Gameover();
        Program.Run("right 5");
        Assert.False(Find<EricPosition>().activated);
        Assert.True(Find<EricPosition>().instructions.activeSelf);
    }

    [Fact]
    public void SpawnerDropsPiecesAndLevelsUp()
    {
        StartGame();
        Spawner spawner = Find<Spawner>();
        Program.Run("right 1");
        Program.Run("wait 200");
        Assert.NotEmpty(FindAll<Dust>());
        Chex chex = FindAll<Chex>().Last();
        Assert.All(FindAll<Chex>(), c => Assert.InRange(c.transform.position.x, -8, 8));
        float y = chex.transform.position.y;
        Program.Run("wait 10");
        // At move_speed 3 a chex falls 3 × 10 / 60 = 0.5 in ten frames.
        Assert.Equal(y - 3 * 10 / 60f, chex.transform.position.y, 3);

        Score score = Find<Score>();
        // Each row sets the score and expects the matching entries of Program.Game's tables: 9 is
        // still below the first threshold of 10, and 10, 25 and 50 each step up one.
        foreach (var (points, speed, chex_rate, dust_rate) in new[] { (9, 3f, 1.5f, 2f), (10, 4, 1.2f, 1.6f), (25, 5, 1, 1.3f), (50, 6, 0.8f, 1) })
        {
            score.score = points;
            Program.Run("wait 1");
            Assert.Equal((speed, chex_rate, dust_rate), (spawner.move_speed, spawner.chex_spawn_rate, spawner.dust_spawn_rate));
        }
    }

    [Fact]
    public void CatchingChexScoresCrunchesAndSpeedsUpToMax()
    {
        StartGame();
        EricPosition eric = Find<EricPosition>();
        GameObject chex_prefab = Find<Spawner>().chex_prefab;
        // Dropped at Eric's x two units above his centre; the boxes meet within the 30 frames.
        Drop(chex_prefab, 0, -3);
        Assert.StartsWith("play crunch", Played("wait 30"));
        Assert.Empty(FindAll<Chex>());
        Assert.Equal("---1", Digits(Find<Score>()));
        // One catch raises 4 to 4.5; from 5.8 the next catch stops at max_speed 6.
        Assert.Equal(4.5f, eric.move_speed);
        eric.move_speed = 5.8f;
        Drop(chex_prefab, 0, -3);
        Program.Run("wait 30");
        Assert.Equal(6, eric.move_speed);
    }

    [Fact]
    public void MissedChexStopsSlowsEricOnceAndDecays()
    {
        StartGame();
        EricPosition eric = Find<EricPosition>();
        GameObject chex_prefab = Find<Spawner>().chex_prefab;
        eric.move_speed = 5;
        // At x 5 the piece passes Eric at x 0, since the boxes overlap only within 0.8 in x, and
        // lands on the floor instead.
        Chex missed = Drop(chex_prefab, 5, -3.5f).GetComponent<Chex>();
        Program.Run("wait 30");
        float y = missed.transform.position.y;
        // One miss lowers 5 to 4.2; the second, from 4.2, ends at base_speed 4.
        Assert.Equal(4.2f, eric.move_speed, 3);
        Program.Run("wait 60");
        Assert.Equal(4.2f, eric.move_speed, 3);
        Assert.Equal(y, missed.transform.position.y);
        Drop(chex_prefab, -5, -3.5f);
        Program.Run("wait 60");
        Assert.Equal(4, eric.move_speed);
        // 30 + 60 + 60 = 150 frames, 2.5 s, past floor_decay_time 2.
        Assert.DoesNotContain(missed, FindAll<Chex>());
        Assert.Equal("----", Digits(Find<Score>()));
    }

    [Fact]
    public void DustCostsAHeartAndSpeedButNotOnTheFloor()
    {
        StartGame();
        EricPosition eric = Find<EricPosition>();
        Health health = Find<Health>();
        GameObject dust_prefab = Find<Spawner>().dust_prefab;
        eric.move_speed = 5;
        Drop(dust_prefab, 0, -3);
        Assert.StartsWith("play gag", Played("wait 30"));
        Assert.Empty(FindAll<Dust>());
        Assert.Equal(4.2f, eric.move_speed, 3);
        Assert.Equal("empty heart heart heart", string.Join(" ", new[] { health.health1, health.health2, health.health3 }.Select(h => h.sprite.name)));

        Dust landed = Drop(dust_prefab, 5, -3.5f).GetComponent<Dust>();
        Program.Run("wait 30");
        float y = landed.transform.position.y;
        Program.Run("wait 30");
        Assert.Equal(y, landed.transform.position.y);
        Assert.Equal(4.2f, eric.move_speed, 3);
        // 30 + 30 + 90 frames, 2.5 s since the drop, past floor_decay_time 2.
        Program.Run("wait 90");
        Assert.Empty(FindAll<Dust>());
    }

    [Fact]
    public void ScoreShowsDashesFourDigitsAndRollover()
    {
        StartGame();
        Score score = Find<Score>();
        // Each row: a starting score, then one "space" frame that adds a point, and the digits and
        // rollover sprite expected; from 9999 up the digits wrap to 0000 and the rollover shows
        // the ten-thousands.
        foreach (var (before, digits, rollover) in new[] { (0, "---1", null), (99, "-100", null), (9999, "0000", "+10000"), (19999, "0000", "+20000"), (39999, "0000", "+30000") })
        {
            score.score = before;
            Program.Run("space");
            Assert.Equal((before + 1, digits, rollover), (score.score, Digits(score), score.rollovers.sprite?.name));
        }
    }

    [Fact]
    public void GameOverShowsScoresRatingAndKeepsTheBest()
    {
        // Removes the saved best score so this round's 20 becomes the best.
        File.Delete("PlayerPrefs.txt");
        StartGame();
        PauseMenu pause = Find<PauseMenu>();
        Program.Run("right 1");
        // A dust piece still high in the air, so the empty checks show the game over clearing
        // pieces in flight.
        Drop(Find<Spawner>().dust_prefab, 5, 4);
        LoseAt(20);
        Assert.True(pause.menu.activeSelf && pause.bg.activeSelf);
        Assert.False(Find<Spawner>().active);
        Assert.Empty(FindAll<Chex>());
        Assert.Empty(FindAll<Dust>());
        // The expected rows fit one head plus one per threshold of 5, 15 and 30 reached: 3 gives
        // 1000, 20 gives 1110, 40 gives 1111.
        Assert.Equal(("20", "20", "1110", "review: good"), GameOverMenu(pause));
        Assert.Equal(20, PlayerPrefs.GetInt("best", 0));

        foreach (var (points, shown) in new[] { (3, ("3", "20", "1000", "review: poor")), (40, ("40", "40", "1111", "review: great")) })
        {
            // After a restart a move activates the Spawner only once ten frames have passed, as
            // the lockout test shows.
            Program.Run("restart");
            Program.Run("wait 10");
            Program.Run("right 1");
            LoseAt(points);
            Assert.Equal(shown, GameOverMenu(pause));
        }
    }

    [Fact]
    public void RestartResetsTheRoundAfterALockout()
    {
        StartGame();
        EricPosition eric = Find<EricPosition>();
        PauseMenu pause = Find<PauseMenu>();
        Program.Run("right 1");
        LoseAt(12);
        Program.Run("left 30");
        eric.move_speed = 5;
        Program.Run("restart");
        Assert.Equal("----", Digits(Find<Score>()));
        Assert.Equal(3, Find<Health>().health);
        Assert.Equal("heart", Find<Health>().health1.sprite.name);
        Assert.Equal("(0, -5)", ((Vector2)eric.transform.position).ToString());
        Assert.Equal((4f, 1f), (eric.move_speed, eric.transform.localScale.x));
        Assert.True(eric.instructions.activeSelf && eric.arrowl.activeSelf && eric.arrowr.activeSelf);
        Assert.False(pause.menu.activeSelf || pause.bg.activeSelf || pause.heads.Any(h => h.activeSelf));
        Assert.Empty(pause.score_label.Cast<Transform>());
        Assert.Empty(pause.best_score_label.Cast<Transform>());
        Program.Run("right 1");
        Assert.False(Find<Spawner>().active);
        Program.Run("wait 10");
        Program.Run("right 1");
        Assert.True(Find<Spawner>().active);
    }

    [Fact]
    public void PanelAndTrackFitTheView()
    {
        string screen = StartGame();
        foreach (string line in new[]
        {
            "Left Edge: edge at (-8.89, 5)",
            "Right Edge: edge at (8.89, 5)",
            "Background: background at (0, 0) scale (4.44, 1)",
            "Floor: floor at (0, -5) scale (8.89, 1)",
            "Track Left: track edge at (-8.39, 4.8) size (0.2, 0.6)",
            "Track Right: track edge at (8.39, 4.8) size (0.2, 0.6)",
            "Track Middle: track at (-8.39, 4.8) size (16.78, 0.6)",
            "Track Left Bottom: track edge at (-8.39, 4.2)",
            "Track Right Bottom: track edge at (8.39, 4.2)",
            "Track Bottom: track shadow at (0, 4.1) size (16.78, 0.3)",
        })
            Assert.Contains(line, screen);
    }

    [Fact]
    public void AnimatorLoopsAndArrowsSwayOnALine()
    {
        StartGame();
        SpriteRenderer eric = Find<EricPosition>().GetComponent<SpriteRenderer>();
        Transform arrow = Find<EricPosition>().arrowl.transform;
        List<string> frames = new List<string> { eric.sprite.name };
        List<Vector3> sway = new List<Vector3>();
        // 120 frames are 2 s; at seconds_per_frame 0.2 each sprite lasts 12 frames, so the first
        // four changes cover a full loop back to eric 1.
        for (int i = 0; i < 120; i++)
        {
            Program.Run("wait 1");
            if (frames.Last() != eric.sprite.name)
                frames.Add(eric.sprite.name);
            sway.Add(arrow.position);
        }
        Assert.Equal(new[] { "eric 1", "eric 2", "eric 3", "eric 1" }, frames.Take(4));
        Assert.All(sway, p => Assert.Equal(-2, p.y));
        // The arrow sways 0.3 to each side of x -3; the ranges allow for sampling once per frame.
        Assert.InRange(sway.Min(p => p.x), -3.3f, -3.25f);
        Assert.InRange(sway.Max(p => p.x), -2.75f, -2.7f);
    }
}
