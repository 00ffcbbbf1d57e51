/*
 * Drives the game only through Run commands ("tap", "wait S", "hold S", "esc") and single Frames,
 * then compares the status line Run returns (the scene, or for a game the level, attempt, player
 * position and play, tab and tutorial flags) or reads game state directly. Play and ClearLevel
 * from GameTest prepare the save and reach the finish switch. Each test starts from the offline
 * run the base constructor made, over a fresh save folder.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's jobs from start to finish, through the host's scenes and commands.
public class GameFlowTests : GameTest
{
    [Fact]
    public void Start_PreparesSavesSoundAdsSignInAndTheClearList()
    {
        // Online is read only inside NewRun, so this replaces the constructor's offline run with a
        // second run over the same empty save folder.
        Online = true;
        NewRun();

        Assert.Equal("main", Run("wait 0.1"));
        // A first start saves its switches as strings: music and effects on, tutorial not yet
        // seen.
        Assert.Equal(new[] { "true", "true", "false" }, new[] { SaveManager.GetBgmStatus(), SaveManager.GetEffectStatus(), SaveManager.GetStatusTutorial() });
        Assert.True(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.True(SoundManager.isEffect);
        Assert.True(Social.localUser.authenticated);
        Assert.True(UnityEngine.Advertisements.Advertisement.IsReady("defaultZone"));
        List<ClearInformation> clearList = GameManager.Instance.ClearInforList;
        // One entry per level, numbered from "1"; each starts with a clear count of 0 and an empty
        // IsClear, which joins to "0/".
        Assert.Equal(25, clearList.Count);
        Assert.All(clearList, c => Assert.Equal("0/", c.ClearCount + "/" + c.IsClear));
        Assert.Equal("25", clearList[24].Level);
    }

    [Fact]
    public void StartButton_LoadsLevelOneFromItsMap()
    {
        Run("tap");

        // With a fresh save the start tap opens level 1 on attempt 1; play waits for the tab tap,
        // and the unseen tutorial shows its first image.
        Assert.Equal("game level=1 attempt=1 player=0.00,-0.50 play=off tab=on tutorial=tutorial_1", Run("wait 3"));
        Assert.Equal(new Vector2(14.5f, -0.5f), (Vector2)GameObject.Find("finishSwitch").transform.position);
        Assert.Equal(new Vector2(32, 1), GameObject.Find("bottomGround").GetComponent<BoxCollider2D>().size);
    }

    [Fact]
    public void Tutorial_PausesShowsSixImagesThreeSecondsApartAndResumesAtOnePointThree()
    {
        Run("tap");
        Run("wait 2");
        tk2dSprite sprite = LevelController.instance.GetComponent<TutorialManager>().tutorialSprite;
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameManager.isStop);
        Assert.Equal("true", SaveManager.GetStatusTutorial());

        List<int> changes = new List<int>();
        string shown = sprite.spriteName;
        // Frames still advance while time is frozen; the loop ends when the tutorial sprite is
        // hidden, capped at 1200 frames.
        for (int frame = 0; frame < 1200 && sprite.gameObject.activeSelf; frame++)
        {
            Frames(1);
            // A change is a new image or the final hide: tutorial_2 to tutorial_6 plus the hide
            // make six, and shown keeps tutorial_6 because hiding leaves the name.
            if (sprite.spriteName != shown || !sprite.gameObject.activeSelf)
            {
                shown = sprite.spriteName;
                changes.Add(frame);
            }
        }

        Assert.Equal("tutorial_6", shown);
        Assert.Equal(6, changes.Count);
        // Consecutive changes lie 180 frames apart, give or take one, which is how this test
        // measures the three seconds in its name.
        Assert.All(changes.Zip(changes.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 179, 181));
        // Closing the tutorial restarts time at 1.3, not 1.
        Assert.Equal(1.3f, Time.timeScale);
        Assert.False(GameManager.isStop);
    }

    [Fact]
    public void TapOnTheTab_StartsPlayAndTheLevelObjects()
    {
        // Level 7's map holds the blink object; without the tab tap its fade has not begun, so
        // alpha is still 1 after a second.
        Play(7, tab: false);
        tk2dSprite blink = GameObject.Find("blink").GetComponent<tk2dSprite>();
        Run("wait 1");
        Assert.Equal(1, blink.color.a);

        Assert.EndsWith("play=on tab=off tutorial=off", Run("tap"));
        Run("wait 1");
        Assert.True(blink.color.a < 0.6f);
    }

    [Fact]
    public void Tap_JumpsForwardAndLands_WithTheCameraFollowing()
    {
        Play(1);
        float peak = 0;
        Run("tap");
        for (int i = 0; i < 60; i++)
        {
            Frames(1);
            peak = System.Math.Max(peak, Player.position.y);
        }

        Assert.True(peak > 1, "peak " + peak);
        Assert.True(Player.position.x > 5, "x " + Player.position.x);
        Assert.Equal(-0.5f, Player.position.y);
        // The camera keeps the player 6 units left of its position, checked to three decimals.
        Assert.Equal(Player.position.x + 6, Camera.main.transform.position.x, 3);
        Assert.True(Player.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Hold_JumpsFurtherThanATap()
    {
        Play(1);
        // Moving the finish switch out of reach keeps either jump from ending the level.
        GameObject.Find("finishSwitch").transform.position = new Vector3(100, 0, 0);
        Run("tap");
        Run("wait 1");
        float tapped = Player.position.x;

        Run("hold 0.3");
        Run("wait 1");

        // The hold jump must beat the tap's distance by more than 2: if the tap reached x 6, the
        // player must end past x 14.
        Assert.True(Player.position.x - tapped > tapped + 2, tapped + " then " + Player.position.x);
    }

    [Fact]
    public void MoreJumperPickup_GivesAJumpInTheAir()
    {
        Play(4);
        Run("tap");
        // The pickup sets a static flag on the player script; the loop waits up to 60 frames for
        // it.
        for (int i = 0; i < 60 && !NonPhysicsPlayerTester.moreJump; i++)
        {
            Frames(1);
        }
        Assert.True(NonPhysicsPlayerTester.moreJump);
        Assert.Equal(Vector3.zero, GameObject.Find("moreJumper").transform.localPosition);
        float before = Player.position.y;

        // A tap while airborne must lift the player more than 1.5 within 10 frames and use up the
        // flag.
        Run("tap");
        Frames(10);

        Assert.True(Player.position.y > before + 1.5f, before + " then " + Player.position.y);
        Assert.False(NonPhysicsPlayerTester.moreJump);
    }

    [Fact]
    public void Wall_TurnsThePlayerRoundAndATapInTheAirJumpsTheOtherWay()
    {
        Play(3);
        Run("tap");
        Run("wait 1.2");
        Run("tap");
        for (int i = 0; i < 60 && !Jumper.isWallMove; i++)
        {
            Frames(1);
        }
        // The turn shows as a negative x scale while the player is still above y 0.
        Assert.True(Jumper.isWallMove);
        Assert.True(Player.localScale.x < 0);
        Assert.True(Player.position.y > 0, "in the air: y " + Player.position.y);

        Run("tap");
        Run("wait 1.2");

        Assert.True(Player.position.x < 2, "x " + Player.position.x);
        Assert.False(Jumper.isWallMove);
    }

    [Fact]
    public void GravityPickup_MakesThePlayerFallUpward()
    {
        Play(5);
        Run("hold 0.3");
        // Gravity is negative in normal play; the loop waits up to 30 frames for its sign to flip.
        for (int i = 0; i < 30 && Jumper.gravity < 0; i++)
        {
            Frames(1);
        }
        Assert.True(Jumper.gravity > 0);
        float flippedAt = Player.position.y;

        Frames(20);

        Assert.True(Player.position.y >= flippedAt, flippedAt + " then " + Player.position.y);
    }

    [Fact]
    public void Hazard_ResetsTheLevelAfterASecond_CountingTheDeath()
    {
        Play(2);
        // The flags are set by hand so the last assertion can show the restart cleared them.
        Jumper.isSpeedUp = true;
        Jumper.isSpeedUpReverse = true;
        Jumper.isJumper = true;

        string dying = Run("hold 0.3");
        Assert.Contains("play=off", dying);
        Assert.True(GameObject.Find("diedEffect").activeSelf);
        // After 1.1 s the level is back at its start on attempt 2, and the death is counted.
        Assert.Equal("game level=2 attempt=2 player=0.00,-0.50 play=off tab=on tutorial=off", Run("wait 1.1"));
        Assert.Null(GameObject.Find("diedEffect"));
        Assert.Equal("1", AchievementManager.Instance.GetAttribute.DeadCount);

        Run("tap");
        Assert.False(Jumper.isSpeedUp || Jumper.isSpeedUpReverse || Jumper.isJumper || Jumper.isWallMove);
    }

    [Fact]
    public void FinishSwitch_ClearsTheLevel_SavingProgressAndReportingAchievements()
    {
        Play(1);

        Assert.Equal("game level=2 attempt=1 player=0.00,-0.50 play=off tab=on tutorial=off", ClearLevel());
        Assert.Equal("2", SaveManager.LoadLevel());
        ClearInformation first = SaveManager.LoadClearInformation()[0];
        Assert.Equal("1 1 true", first.Level + " " + first.ClearCount + " " + first.IsClear);
        // Reports reach the log as the report name, six slashes and the value.
        Assert.Contains("LevelClear//////1", Log.ToString());
        Assert.Contains("ClearCount//////1", Log.ToString());
        Assert.Equal("1", AchievementManager.Instance.GetAttribute.TotalClearCount);
    }

    [Fact]
    public void EveryLevelClears_AndAfterTheLastTheGameGoesBackToMain()
    {
        Play(1);
        for (int level = 1; level <= 25; level++)
        {
            // Level 3 alone needs the wall bounce before the usual two jumps.
            if (level == 3)
            {
                // The wall map: bounce off the wall, then two jumps back.
                Run("tap");
                Run("wait 1.2");
                Run("tap");
                Run("wait 1.2");
            }
            string status = ClearLevel();
            // Only clears before the last expect a next level and tap its tab.
            if (level < 25)
            {
                Assert.StartsWith("game level=" + (level + 1) + " ", status);
                Run("tap");
            }
        }

        // Past the last level the fade to main takes another second.
        Assert.Equal("main", Run("wait 1"));

        Assert.Equal("26", SaveManager.LoadLevel());
    }

    [Fact]
    public void BackKey_ReturnsFromTheGameReportingPlayTime_AndQuitsFromMain()
    {
        Play(1);
        Run("esc");

        Assert.Equal("main", Run("wait 1.2"));
        Assert.Contains("PlayTime//////", Log.ToString());
        Assert.False(Engine.HasQuit);

        Run("esc");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void UnreadableNumber_GetsTheUsageLine_AndTheNextCommandRuns()
    {
        // An unreadable time logs the usage line rather than failing the run, as the next tap
        // still starts level 1.
        Assert.Equal("main", Run("wait x"));
        Assert.Contains("Commands: wait S, tap, hold S, esc", Log.ToString());

        Run("tap");
        Assert.StartsWith("game level=1 attempt=1", Run("wait 3"));
    }

    [Fact]
    public void MenuRunner_RunsRightWrapsHopsAndStopsOnceTheGameStarts()
    {
        Transform runner = GameObject.Find("runner").transform;
        List<Vector3> path = new List<Vector3>();
        for (int i = 0; i < 420; i++)
        {
            Frames(1);
            path.Add(runner.position);
        }

        Assert.Equal(100, path[60].x - path[0].x, 1);
        // Every 1.5 s a hop leaves the ground at y -2, rises 40 to 80 and lands before the next.
        List<int> takeoffs = Enumerable.Range(1, path.Count - 1).Where(i => path[i - 1].y < -1.99f && path[i].y > -1.99f).ToList();
        // At one hop per 90 frames, 420 frames hold four takeoffs.
        Assert.Equal(4, takeoffs.Count);
        // Each hop's highest y over the next 90 frames, plus 2, is its rise; the lower bound 38
        // leaves slack below 40.
        Assert.All(takeoffs, i => Assert.InRange(path.Skip(i).Take(90).Max(p => p.y) + 2, 38, 80));
        // A step of more than 500 units to the left is the wrap back after the runner leaves the
        // right side.
        Assert.Contains(path.Zip(path.Skip(1), (a, b) => b.x - a.x), step => step < -500);

        Run("tap");
        Vector3 stopped = runner.position;
        Frames(30);
        Assert.Equal(stopped, runner.position);
    }
}
