/*
 * Checks the rules applied when a level ends: which level is saved, which achievements unlock,
 * what a life costs and how SetActiveItem sets the panels. Stored progress is seeded through the
 * prefs callback that Play.Start runs after its defaults.
 */
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Boards and parks straight after the default 3.2 s start, with no crash in between.
    /// </summary>
    static void Complete(int car, int level, System.Action prefs)
    {
        Play.Start(car, level, prefs: prefs);
        Play.Do("board", "park");
    }

    [Fact]
    public void Progress_IsSavedOnlyWhenReplayingTheNewestLevelBelow20()
    {
        // With 3 stored, finishing level 4 saves 4. Finishing level 2 leaves 3, and level 20
        // leaves 19 and shows panel 2 instead of 0.
        Complete(2, 4, () => PlayerPrefs.SetInt("Car2Level", 3));
        Assert.Equal(4, PlayerPrefs.GetInt("Car2Level"));
        Assert.Equal("0", Play.Panels);
        Complete(2, 2, () => PlayerPrefs.SetInt("Car2Level", 3));
        Assert.Equal(3, PlayerPrefs.GetInt("Car2Level"));
        Complete(3, 20, () => PlayerPrefs.SetInt("Car3Level", 19));
        Assert.Equal(19, PlayerPrefs.GetInt("Car3Level"));
        Assert.Equal("2", Play.Panels);
    }

    [Fact]
    public void Achievements_UnlockAtTheLevelAndScoreThresholds()
    {
        // The list lives on a shared instance that Play.Start never resets, so it is cleared
        // before each completion.
        var unlocked = GooglePlayManager.instance.unlocked;
        unlocked.Clear();
        // 98000 plus this run's score, at least 1000 + 3 × 500 = 2500, passes 100000 but not
        // 200000. The order matters, since Assert.Equal compares sequences.
        Complete(1, 10, () => { PlayerPrefs.SetInt("Car1Level", 9); PlayerPrefs.SetInt("TotalScore", 98000); });
        Assert.Equal(new[] { "achievement_10", "achievement_100000" }, unlocked);
        unlocked.Clear();
        // Level 20 with 499000 unlocks both level achievements and all three score achievements.
        Complete(1, 20, () => { PlayerPrefs.SetInt("Car1Level", 20); PlayerPrefs.SetInt("TotalScore", 499000); });
        Assert.Equal(new[] { "achievement_10", "achievement_20", "achievement_100000", "achievement_200000", "achievement_500000" }, unlocked);
    }

    [Fact]
    public void MoreLife_WithoutCoinsFailsTheLevel()
    {
        // 99 coins is one short of a life's price; the level fails and the coins stay.
        Play.Start(1, 1, coins: 99);
        Play.Do("getMoreLife");
        Assert.Equal("1", Play.Panels);
        Assert.Contains("coins 99", Host.Status());
    }

    [Fact]
    public void SetActiveItem_LeavesOnlyTheListedPanels()
    {
        Play.Start(1, 1).SetActiveItem(new[] { 2, 7 });
        Assert.Equal("2,7", Play.Panels);
    }
}
