/*
 * Checks the pattern, difficulty and pool rules directly through their singletons, without input
 * commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Driver;

public class RuleTests
{
    static IceCubeType[] Row() { return PatternPooler.Instance.GetNextRowPattern(false).ToArray(); }

    [Fact]
    public void RowsAreReadFromThePatternsEndAndTheNextPatternFollowsTheDifficulty()
    {
        Load("Game", tutorialPlayed: true);
        var patterns = PatternPooler.Instance.patternSetting.patterns;
        // Only lane letters differ between patterns, so a row tells which pattern was picked. The
        // tutorial's first row comes out as crack, normal, none. After its ten rows, the bubble's
        // lane shows the next pattern's level: lane 0 for EASY, and lane 2 for HARD once 200 s
        // have been played.
        patterns[0].cubeTypes = Scenes.Pattern(DifficultyLevel.TUTORIAL, 1, "cn_ nnn nnn nnn nnn nnn nnn nnn nnn nnn").cubeTypes;
        foreach (var p in patterns.Skip(1))
            p.cubeTypes = Scenes.Pattern(p.level, 1, (p.level == DifficultyLevel.EASY ? "bnn" : p.level == DifficultyLevel.MEDIUM ? "nbn" : "nnb") + " nnn nnn nnn nnn nnn nnn nnn nnn nnn").cubeTypes;
        Assert.Equal(new[] { IceCubeType.CRACK, IceCubeType.NORMAL, IceCubeType.NONE }, Row());
        for (int i = 0; i < 9; i++) Row();
        Assert.Equal(IceCubeType.BOOSTER_BUBBLE, Row()[0]);
        GameController.Instance.totalGamePlayingTime = 200;
        for (int i = 0; i < 9; i++) Row();
        Assert.Equal(IceCubeType.BOOSTER_BUBBLE, Row()[2]);
    }

    [Fact]
    public void DifficultyStagesRampFromEasyToHardThenStayHard()
    {
        Load("Game");
        var difficulty = DifficultyController.Instance;
        Assert.Equal(DifficultyLevel.EASY, difficulty.UpdatePatternDifficulty(0));
        // Just under 60 s most picks are MEDIUM and none HARD. At 200 s the stage is HARD and
        // stays HARD even for time 0 until Reset.
        var late = Enumerable.Range(0, 20).Select(i => difficulty.UpdatePatternDifficulty(59.9f)).ToList();
        Assert.True(late.Count(l => l == DifficultyLevel.MEDIUM) > 15);
        Assert.DoesNotContain(DifficultyLevel.HARD, late);
        Assert.Contains(difficulty.UpdatePatternDifficulty(61), new[] { DifficultyLevel.MEDIUM, DifficultyLevel.HARD });
        Assert.Equal(DifficultyLevel.HARD, difficulty.UpdatePatternDifficulty(200));
        Assert.Equal(DifficultyLevel.HARD, difficulty.UpdatePatternDifficulty(0));
        difficulty.Reset();
        Assert.Equal(DifficultyLevel.EASY, difficulty.UpdatePatternDifficulty(0));
    }

    [Fact]
    public void PoolsReuseTheirOldestObjectAndRefuseUnknownTags()
    {
        Load("Game");
        var spawned = Enumerable.Range(0, 7).Select(i => ObjectPooler.Instance.SpawnFromPool("Bubble", Vector3.zero, Quaternion.identity)).ToList();
        // Seven spawns from a pool of six distinct Bubbles hand back the first one again.
        Assert.Equal(6, spawned.Distinct().Count());
        Assert.Same(spawned[0], spawned[6]);
        Assert.Null(ObjectPooler.Instance.SpawnFromPool("Apple", Vector3.zero, Quaternion.identity));
        Assert.True(Said("warning: Pool with tag Apple doesn't excist!"));
    }
}
