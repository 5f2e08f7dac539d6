/*
 * Runs a fresh player session in each test with text commands such as wait, click, type, drag,
 * move, touch, key, axis and send, and checks the text that show returns with substring and regex
 * assertions. Motor and Numbers, which pull numbers out of that text, come in through the static
 * import of PlayerSession. WithRanks seeds a data folder with scores before a session opens, and
 * AssertMenu holds the menu checks that several tests share. Two tests close one session and open
 * another on the same DataPath to check that the sound setting and the scores persist.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerSession;

/// <summary>Each job of the game as a person runs it in the player, a fresh player each.</summary>
public class JobTests
{
    /// <summary>
    /// Writes the JSON as Rank.txt in a new temporary folder, which is then passed to the
    /// PlayerSession constructor the same way a saved DataPath is, so the session opens with these
    /// scores.
    /// </summary>
    static string WithRanks(string json)
    {
        string dir = Directory.CreateTempSubdirectory("game-").FullName;
        File.WriteAllText(Path.Combine(dir, "Rank.txt"), json);
        return dir;
    }

    /// <summary>
    /// The menu music must loop at volume 1, with no run window, game-over window or Scene clone
    /// left.
    /// </summary>
    static void AssertMenu(string shown)
    {
        Assert.Contains("StartUI(Clone)", shown);
        Assert.Contains("AudioSource(MainBGM, volume 1, loop, playing)", shown);
        Assert.DoesNotContain("PlayGameUI", shown);
        Assert.DoesNotContain("EndUI", shown);
        Assert.DoesNotContain("Scene(Clone)", shown);
    }

    [Fact]
    public void Start_ShowsANoticeWithATipThenTheMenuWithItsMusic()
    {
        using PlayerSession p = new PlayerSession();
        // This show comes before any wait, so the notice is up and the menu is not; its tip may be
        // either of two texts.
        string notice = p.Run("show");
        Assert.True(notice.Contains("Text \"合理使用道具可以让你跑的更远........\"") || notice.Contains("Text \"画完线一定要松手否则小车会掉下去或卡在线里...\""), notice);
        Assert.DoesNotContain("StartUI", notice);
        AssertMenu(p.Run("wait 1", "show"));
        Assert.DoesNotContain("HealthGameUI", p.Run("wait 0.1", "show"));
    }

    [Fact]
    public void Sound_OffInTheMenuStaysOffAfterARestartAndComesOnInThePauseWindow()
    {
        string data;
        using (PlayerSession p = new PlayerSession())
        {
            data = p.DataPath;
            // The menu's sound button turns its image to closeSprite and drops the menu music to
            // volume 0.
            string off = p.Run("wait 1.1", "click StartUI/audioButton", "show");
            Assert.Contains("audioButton (0, 0, 0) 0°: Button; Image(closeSprite)", off);
            Assert.Contains("AudioSource(MainBGM, volume 0", off);
            // The next session opens on this data folder and must come up muted.
            p.Run("quit");
        }
        using (PlayerSession p = new PlayerSession(data))
        {
            string menu = p.Run("wait 1.1", "show");
            Assert.Contains("Image(closeSprite)", menu);
            Assert.Contains("AudioSource(MainBGM, volume 0", menu);
            p.StartRun();
            // The pause window's sound button shows closeSprite, carried over from the saved
            // setting, then openSprite after a click; the [\s\S]* in the regex requires that order
            // across lines.
            string pause = p.Run("click stopButton", "show StopUI/audioButton", "click StopUI/audioButton", "show StopUI/audioButton", "show AudioManager");
            Assert.Matches(@"Image\(closeSprite\)[\s\S]*Image\(openSprite\)", pause);
            Assert.Contains("AudioSource(GameBGM, volume 1", pause);
        }
    }

    [Fact]
    public void HighScores_ShowTheBestThreeAndCloseBackToTheMenu()
    {
        using PlayerSession p = new PlayerSession(WithRanks("{\"ranks\":[{\"name\":\"Bo\",\"score\":500},{\"name\":\"Ann\",\"score\":300},{\"name\":\"Cy\",\"score\":100}]}"));
        string ranks = p.Run("wait 1.1", "click rankButton", "show");
        // Each rank reads as name, two dashes, two spaces and score, in seeded order.
        Assert.Matches("oneText .*\"Bo --  500\"\\n.*twoText .*\"Ann --  300\"\\n.*threeText .*\"Cy --  100\"", ranks);
        Assert.Contains("Animator(HideButton); StartUI", ranks);
        string back = p.Run("click RankingUI/closeButton", "wait 0.6", "show");
        Assert.DoesNotContain("RankingUI", back);
        Assert.Contains("Animator(ShowButton); StartUI", back);
        // Reopening right after a close must still leave a RankingUI(Clone) 0.6 s later, so the
        // pending close must not remove the window opened after it.
        Assert.Contains("RankingUI(Clone)", p.Run("click rankButton", "click RankingUI/closeButton", "click rankButton", "wait 0.6", "show"));
    }

    [Fact]
    public void Notice_OpensAndCloses()
    {
        using PlayerSession p = new PlayerSession();
        // The 1.1 s wait, used in most tests, gets past the one-second notice before the menu is
        // clicked.
        string open = p.Run("wait 1.1", "click noticButton", "show");
        Assert.Contains("NoticeUI(Clone) (0, 0, 0) 0°: Animator(Show)", open);
        Assert.Contains("Animator(HideButton); StartUI", open);
        string closed = p.Run("click NoticeUI/closeButton", "wait 0.6", "show");
        Assert.DoesNotContain("NoticeUI", closed);
        Assert.Contains("Animator(ShowButton); StartUI", closed);
    }

    [Fact]
    public void NameEntry_RefusesAnEmptyNameClosesBackAndStartsARunOnAName()
    {
        using PlayerSession p = new PlayerSession();
        string empty = p.Run("wait 1.1", "click StartUI/startButton", "click InputMessageUI/startButton", "show");
        Assert.Contains("InputMessageUI(Clone) (0, 0, 0) 0°: Animator(Show)", empty);
        Assert.DoesNotContain("PlayGameUI", empty);
        string closed = p.Run("click InputMessageUI/closeButton", "wait 0.6", "show");
        Assert.DoesNotContain("InputMessageUI", closed);
        Assert.Contains("Animator(ShowButton); StartUI", closed);
        // With Ann typed, the run window replaces both the menu and the name window.
        string run = p.Run("click StartUI/startButton", "type InputMessageUI/inputField Ann", "click InputMessageUI/startButton", "wait 0.6", "show");
        Assert.Contains("PlayGameUI(Clone)", run);
        Assert.DoesNotContain("StartUI", run);
        Assert.DoesNotContain("InputMessageUI", run);
    }

    [Fact]
    public void Countdown_CountsThreeTwoOneGoThenPlaysWithTheGameMusic()
    {
        using PlayerSession p = new PlayerSession();
        p.Run("wait 1.1", "click StartUI/startButton", "type InputMessageUI/inputField Ann", "click InputMessageUI/startButton");
        foreach (string step in new[] { "3", "2", "1", "GO" })
        {
            // Step 3 is on screen right after the start click and each later step one second on;
            // each is both the countDownText and a sound of the same name.
            string shown = p.Run(step == "3" ? "show" : "wait 1", "show");
            Assert.Contains("countDownText (0, 0, 0) 0°: Text \"" + step + "\"", shown);
            Assert.Contains("AudioSource(" + step + ", volume 1, playing)", shown);
        }
        string playing = p.Run("wait 0.6", "show");
        Assert.DoesNotContain("countDownText", playing);
        Assert.Contains("AudioSource(GameBGM, volume 1, loop, playing)", playing);
        Assert.True(Motor(playing) > 10);
    }

    [Fact]
    public void Drawing_ALineBecomesGround()
    {
        using PlayerSession p = new PlayerSession();
        p.StartRun();
        // Three points give two vertices each (6) and two triangles per segment (2 × 2 = 4), and a
        // 6-point collider outline.
        string drawn = p.Run("drag 300 300 500 320 700 300", "show Draw");
        Assert.Contains("MeshFilter(6 vertices, 4 triangles)", drawn);
        Assert.Contains("PolygonCollider2D(6 points", drawn);
    }

    [Fact]
    public void Driving_SpeedsUpTiltsAndTheCameraBackgroundAndSectionsFollow()
    {
        using PlayerSession p = new PlayerSession();
        p.StartRun();
        float first = Motor(p.Run("show Car"));
        // One second of driving must raise Motor by 9.9 to 10.1.
        Assert.InRange(Motor(p.Run("wait 1", "show Car")) - first, 9.9f, 10.1f);
        // Holding Horizontal at 1 for 0.5 s must tilt the car to 345°, that is -15° wrapped into 0
        // to 360, without moving it from (0, 2, 0).
        Assert.Contains("Car (0, 2, 0) 345°", p.Run("axis Horizontal 1", "wait 0.5", "axis Horizontal 0", "show Car"));
        // After a move to x 200, sections must stand at 170 (2 × 85) and 255 (3 × 85), the regex
        // leaving open which group takes which slot, and the one at 0 must be gone.
        string moved = p.Run("move 200 2", "wait 0.2", "show");
        Assert.Contains("Main Camera (207.26, 1, -10)", moved);
        Assert.Contains("bg1 (165, 0, 0)", moved);
        Assert.Contains("bg2 (247.5, 0, 0)", moved);
        Assert.Matches(@"group[12] \(170, 0, 0\)[\s\S]*group[012] \(255, 0, 0\)", moved);
        Assert.DoesNotContain("group0 (0, 0, 0)", moved);
    }

    [Fact]
    public void Pickups_ACoinGivesAHundredAndAnItemIsCounted()
    {
        using PlayerSession p = new PlayerSession();
        p.StartRun();
        // A coin adds 100 to glodText and vanishes from its section; the item raises speedUpText,
        // the item count, to 1.
        string coin = p.Run("touch group0/coin1", "show PlayGameUI", "show group0");
        Assert.Contains("glodText (0, 0, 0) 0°: Text \"X100\"", coin);
        Assert.DoesNotContain("coin1", coin);
        Assert.Contains("speedUpText (0, 0, 0) 0°: Text \"X1\"", p.Run("touch group0/item", "show PlayGameUI"));
    }

    [Fact]
    public void Item_SpeedsUpForItsTimeThenBackToNormal()
    {
        using PlayerSession p = new PlayerSession();
        p.StartRun();
        float before = Motor(p.Run("touch group0/item", "show Car"));
        // Using the item must roughly double Motor (ratio 1.95 to 2.1), raise gravity from 1 to 2,
        // add a fire child, loop CarBig and bring the item count back to 0.
        string fast = p.Run("click addSpeedButton", "show");
        Assert.InRange(Motor(fast) / before, 1.95f, 2.1f);
        Assert.Contains("Car (0, 2, 0) 0°: Rigidbody2D(gravity 2)", fast);
        Assert.Contains("  fire ", fast);
        Assert.Contains("AudioSource(CarBig, volume 1, loop, playing)", fast);
        Assert.Contains("speedUpText (0, 0, 0) 0°: Text \"X0\"", fast);
        // After 2.5 + 2.6 = 5.1 s of waits the boost must be over.
        string normal = p.Run("move 10 2", "wait 2.5", "move 20 2", "wait 2.6", "show");
        Assert.Contains("Rigidbody2D(gravity 1); CarCtrl", normal);
        Assert.DoesNotContain("  fire ", normal);
        Assert.DoesNotContain("CarBig, volume 1, loop, playing", normal);
    }

    [Fact]
    public void Pause_StopsTimeThenResumesOrLeavesForTheMenu()
    {
        using PlayerSession p = new PlayerSession();
        p.StartRun();
        string paused = p.Run("click stopButton", "show Car", "wait 1", "show");
        // motors[0] comes from the show before the wait and motors[2] from one after it, so equal
        // values mean a paused second left the motor unchanged.
        float[] motors = Numbers(paused, @"WheelJoint2D\(motor ");
        Assert.Equal(motors[0], motors[2]);
        Assert.Contains("StopUI(Clone)", paused);
        string resumed = p.Run("click playButton", "wait 0.6", "show");
        Assert.DoesNotContain("StopUI", resumed);
        // At about 10 per second, as the driving test finds, the 0.6 s after resuming adds about
        // 6, clearing the margin of 5.
        Assert.True(Motor(resumed) > motors[0] + 5);
        AssertMenu(p.Run("click stopButton", "click StopUI/exitButton", "wait 0.6", "show"));
    }

    [Fact]
    public void GameOver_ByAFallWithARecordOrByAStallWithout()
    {
        using PlayerSession p = new PlayerSession(WithRanks("{\"ranks\":[{\"name\":\"Bo\",\"score\":500},{\"name\":\"Cy\",\"score\":300},{\"name\":\"Di\",\"score\":100}]}"));
        p.StartRun();
        // Two coins make 200, beating the seeded 100, and moving to y -7 is a fall that ends the
        // run, so the end window shows the new-record object and plays New.
        string fall = p.Run("touch group0/coin1", "touch group0/coin2", "move 50 -7", "show");
        Assert.Contains("nameText (0, 0, 0) 0°: Text \"Ann\"", fall);
        Assert.Contains("newObj", fall);
        Assert.Contains("AudioSource(New, volume 1, playing)", fall);
        Assert.DoesNotContain("GameBGM, volume 1, loop, playing", fall);
        // Playing again, 4 s carry the run past the countdown, and 3.1 s more with no move must
        // end it with GameOver and no record.
        string stall = p.Run("click EndUI/resetButton", "wait 4", "wait 3.1", "show");
        Assert.Contains("EndUI(Clone)", stall);
        Assert.DoesNotContain("newObj", stall);
        Assert.Contains("AudioSource(GameOver, volume 1, playing)", stall);
        string ranks = p.Run("click EndUI/mainButton", "click rankButton", "show RankingUI");
        // Only three places are kept: Ann's 200 takes the third and Di's 100 drops out.
        Assert.Matches("\"Bo --  500\"\\n.*\"Cy --  300\"\\n.*\"Ann --  200\"", ranks);
    }

    [Fact]
    public void GameOverWindow_PlaysAgainOrGoesToTheMenuByMainOrClose()
    {
        using PlayerSession p = new PlayerSession();
        p.StartRun();
        // Play again must restart the countdown at 3 with the car back at (0, 2, 0).
        string again = p.Run("move 50 -7", "click EndUI/resetButton", "wait 0.6", "show");
        Assert.DoesNotContain("EndUI", again);
        Assert.Contains("countDownText (0, 0, 0) 0°: Text \"3\"", again);
        Assert.Contains("Car (0, 2, 0)", again);
        // The 4 s wait lets the new countdown end before the next fall.
        AssertMenu(p.Run("wait 4", "move 50 -7", "click EndUI/mainButton", "wait 0.6", "show"));
        p.StartRun();
        AssertMenu(p.Run("move 50 -7", "click EndUI/closeButton", "wait 1", "show"));
    }

    [Fact]
    public void Scores_AreSavedOnExitAndReadAtTheNextStart()
    {
        string data;
        using (PlayerSession p = new PlayerSession())
        {
            data = p.DataPath;
            p.StartRun();
            // After the end window's main button, exitButton is the menu's exit, which must end
            // the player.
            p.Run("touch group0/coin1", "move 50 -7", "click EndUI/mainButton", "wait 0.6", "click exitButton");
            Assert.True(p.Exited());
        }
        // By then Rank.txt in the data folder holds this run's name and score of 100 as JSON.
        Assert.Contains("\"name\":\"Ann\",\"score\":100", File.ReadAllText(Path.Combine(data, "Rank.txt")));
        using (PlayerSession p = new PlayerSession(data))
        {
            Assert.Contains("oneText (0, 0, 0) 0°: Text \"Ann --  100\"", p.Run("wait 1.1", "click rankButton", "show RankingUI"));
        }
    }

    [Fact]
    public void MenuAnimation_TurnsTheWheelsAndLoopsTheRoad()
    {
        using PlayerSession p = new PlayerSession();
        string first = p.Run("wait 1.1", "show StartUI");
        string later = p.Run("wait 2", "show StartUI");
        // Over 2 s the left wheel's angle, the number after its position, and road1's x must each
        // fall by about 20, that is 10 per second.
        Assert.InRange(Numbers(first, @"leftWhell \(-60, -30, 0\) ")[0] - Numbers(later, @"leftWhell \(-60, -30, 0\) ")[0], 19.9f, 20.1f);
        Assert.InRange(Numbers(first, @"road1 \(")[0] - Numbers(later, @"road1 \(")[0], 19.9f, 20.1f);
        // 80 s more is far enough for both roads to have wrapped round.
        string wrapped = p.Run("wait 80", "show StartUI");
        Assert.InRange(Numbers(wrapped, @"road1 \(")[0], 700, 800);
        Assert.InRange(Numbers(wrapped, @"road2 \(")[0], -100, 0);
    }

    [Fact]
    public void EditorHelpers_SetColliderHeightTriggersAndClearTheLines()
    {
        using PlayerSession p = new PlayerSession();
        p.StartRun();
        string set = p.Run("send group0 Set", "send group0 SetIsTrigger", "show group0");
        // Set must give the Down collider a size of 80 by 5.36, and SetIsTrigger must make coin1's
        // collider a trigger.
        Assert.Contains("Down (40, -1, 0) 0°: BoxCollider2D(size (80, 5.36))", set);
        Assert.Contains("coin1 (20, 2, 0) 0°: BoxCollider2D(size (1, 1), trigger)", set);
        Assert.Contains("  Obj ", p.Run("drag 300 300 500 320", "show Draw"));
        // Clear must remove the Obj child that the drag left under Draw within 0.02 s.
        Assert.DoesNotContain("  Obj ", p.Run("send Draw Clear", "wait 0.02", "show Draw"));
    }

    [Fact]
    public void TestKeys_SpaceSpeedsUpThreefoldAndASlowsToHalf()
    {
        using PlayerSession p = new PlayerSession();
        p.StartRun();
        float normal = Motor(p.Run("show Car"));
        // Both ratios are against the value before any key: A then gives about 0.5 of that value,
        // not half of the tripled one.
        Assert.InRange(Motor(p.Run("key Space", "show Car")) / normal, 2.95f, 3.1f);
        Assert.InRange(Motor(p.Run("key A", "show Car")) / normal, 0.49f, 0.53f);
        Assert.DoesNotContain("CarBig, volume 1, loop, playing", p.Run("key Space", "key Space", "key A", "show AudioManager"));
    }

    [Fact]
    public void ReusedSection_IsFullAgainAndGivesItsCoinAndItemAgain()
    {
        using PlayerSession p = new PlayerSession();
        p.StartRun();
        // The section at x 85, one slot past the first, is group1 or group2; its name is kept for
        // the rest of the test.
        string name = Regex.Match(p.Run("show Obstacles"), @"(group[12]) \(85, 0, 0\)").Groups[1].Value;
        // After its coin and item are taken, the Alpha1 and Alpha2 keys must leave the item count
        // off 1.
        string used = p.Run("touch " + name + "/coin1", "touch " + name + "/item", "key Alpha1", "key Alpha2", "show PlayGameUI");
        Assert.Contains("glodText (0, 0, 0) 0°: Text \"X100\"", used);
        Assert.DoesNotContain("X1\"", used);
        // Once the section is back in the pool, the next section of its name ahead of the car is that one.
        HashSet<string> seen = new HashSet<string> { "85" };
        string reused = null;
        // x starts at 171, just past 2 × 85, and steps by 85 until 5000; each match is the
        // section's line with its indented children, and positions found on the first move are
        // only recorded, so only a later new position counts as reuse.
        for (int x = 171; reused == null && x < 5000; x += 85)
        {
            foreach (Match m in Regex.Matches(p.Run("move " + x + " 2", "show Obstacles"), "  " + name + @" \((\d+), 0, 0\).*\n(    .*\n)*"))
            {
                if (seen.Add(m.Groups[1].Value) && x > 171) reused = m.Value;
            }
        }
        Assert.Contains("coin1", reused);
        Assert.Contains("item", reused);
        string again = p.Run("touch " + name + "/coin1", "touch " + name + "/item", "show PlayGameUI");
        // Taking the reused coin and item must lift the coins to 200 and the item count back to 1.
        Assert.Contains("glodText (0, 0, 0) 0°: Text \"X200\"", again);
        Assert.Contains("Text \"X1\"", again);
    }

    [Fact]
    public void PlayAgain_KeepsEachRunsScore()
    {
        using PlayerSession p = new PlayerSession();
        p.StartRun();
        p.Run("touch group0/coin1", "touch group0/coin2", "touch group1/coin1", "touch group2/coin1", "move 50 -7");
        string ranks = p.Run("click EndUI/resetButton", "wait 4", "touch group0/coin1", "move 50 -7", "click EndUI/mainButton", "click rankButton", "show RankingUI");
        // The two runs must rank as 300 and 100 under Ann, leaving the third place empty.
        Assert.Matches("oneText .*\"Ann --  300\"\\n.*twoText .*\"Ann --  100\"\\n.*threeText .*\"\"", ranks);
    }
}
