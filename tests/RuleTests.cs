/*
 * The achievement cases hand a value straight to the progress reporter and compare the tiers
 * Social then lists; the other two play levels and read back the saved best attempts and the jump
 * total.
 */
using System;
using System.Linq;
using Xunit;

// The rules the jobs rest on: achievement tiers, the best attempt count and the jump count.
public class RuleTests : GameTest
{
    [Theory]
    [InlineData(AchievementType.ClearCount, "20", "CLEAR_COUNT_1 CLEAR_COUNT_2 CLEAR_COUNT_3")]
    [InlineData(AchievementType.PlayTime, "600", "")]
    [InlineData(AchievementType.PlayTime, "1801", "PLAY_TIME_1 PLAY_TIME_2")]
    [InlineData(AchievementType.Jump, "10000", "JUMP_COUNT_1 JUMP_COUNT_2 JUMP_COUNT_3 JUMP_COUNT_4 JUMP_COUNT_5")]
    [InlineData(AchievementType.Dead, "499", "DEAD_COUNT_1 DEAD_COUNT_2")]
    [InlineData(AchievementType.LevelClear, "10", "LEVEL_CLEAR_2")]
    [InlineData(AchievementType.StarCount, "4", "STAR_COUNT_1")]
    [InlineData(AchievementType.StarCount, "23", "STAR_COUNT_1 STAR_COUNT_2 STAR_COUNT_3 STAR_COUNT_4 STAR_COUNT_5")]
    [InlineData(AchievementType.StarCount, "30", "STAR_COUNT_1 STAR_COUNT_2 STAR_COUNT_3 STAR_COUNT_4 STAR_COUNT_5 STAR_COUNT_6")]
    public void AchievementTiers_OpenAtTheirThresholds(AchievementType type, string value, string tiers)
    {
        AchievementManager.Instance.gpgsManager.ProgessiveAchievement(type, value);

        // Reported reads only what the log gains after this call, and sorting removes order:
        // PlayTime 600 opens nothing, while 1801 opens two tiers.
        Assert.Equal(tiers.Split(' ', StringSplitOptions.RemoveEmptyEntries), Reported().OrderBy(t => t));
    }

    [Fact]
    public void BestAttempt_IsSavedOnTheFirstClear_ThenOnlyWhenBeaten()
    {
        Play(6);
        LevelController.instance.ResetLevel();
        Run("wait 1.1");
        Run("tap");
        ClearLevel();
        // The list index is the level minus one; level 6 was cleared on attempt 2 after one reset,
        // so its first clear saves 2, and level 7's best of 5 here is beaten by attempt 1.
        GameManager.Instance.ClearInforList[6] = new ClearInformation("7", "5", "true");
        Run("tap");
        ClearLevel();
        // Level 8 gets a best of 1, which the clear after one reset, on attempt 2, does not beat,
        // so 1 stays.
        GameManager.Instance.ClearInforList[7] = new ClearInformation("8", "1", "true");
        Run("tap");
        LevelController.instance.ResetLevel();
        Run("wait 1.1");
        Run("tap");
        Assert.StartsWith("game level=9 ", ClearLevel());

        Assert.Equal(new[] { "2", "1", "1" }, SaveManager.LoadClearInformation().Skip(5).Take(3).Select(c => c.ClearCount));
    }

    [Fact]
    public void JumpTotal_CountsEveryJumpOnce()
    {
        Play(1);
        Run("tap");
        Run("wait 1.2");
        Run("tap");
        LevelController.instance.ResetLevel();
        Run("wait 1.1");
        // Of the taps after Play, three jump; each tap after a reset only starts play, so the
        // total is 3.
        Run("tap");
        Run("tap");
        LevelController.instance.ResetLevel();
        Run("wait 1.1");
        Run("tap");

        Assert.Equal("3", AchievementManager.Instance.GetAttribute.JumpCount);

        // With effects sound off, jumps still count.
        SaveManager.SaveEffectStatus("false");
        // NewRun resets the static JumpCount but keeps the save folder, and the one jump below
        // brings the total to 4 with effects sound off.
        NewRun();
        Play(1);
        Run("tap");
        LevelController.instance.ResetLevel();
        Run("wait 1.1");
        Run("tap");
        Assert.Equal("4", AchievementManager.Instance.GetAttribute.JumpCount);
    }
}
