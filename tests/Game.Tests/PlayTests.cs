/*
 * Checks the running game: the countdown, lanes and jumps from swipes and drags, rows scrolling
 * and melting, and falls and bubble streaks. Each test runs on a board given to Playing as
 * three-letter rows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Driver;

public class PlayTests
{
    [Fact]
    public void CountdownShowsThreeTwoOneThenPlays()
    {
        Load("Game", tutorialPlayed: true);
        // The count steps once a second: 3 at 0.6 s, 2 at 1.6 s and 1 at 2.6 s. At 3.6 s the text
        // hides as the cap leaves idle for play.
        Do("wait 0.6");
        Assert.Equal("3", Text("countDownText"));
        Assert.True(Said("sound: InGameMusic"));
        Do("wait 1");
        Assert.Equal("2", Text("countDownText"));
        Do("wait 1");
        Assert.Equal("1", Text("countDownText"));
        Assert.IsType<CokeCapStateIdle>(Cap().GetCurrentState());
        Do("wait 1");
        Assert.False(Shown("countDownText"));
        Assert.IsType<CokeCapStatePlay>(Cap().GetCurrentState());
    }

    [Fact]
    public void SwipesChangeLaneWithinTheEdgesAndJump()
    {
        Playing();
        Do("drag 40");
        Assert.Equal(1, Cap().curPositionIndex);
        // A 40-pixel drag leaves the cap in lane 1. Of the two left swipes only the first moves it
        // and plays the turning sound, and lane 0 lies 10 units left in board space.
        Do("swipe left", "swipe left", "wait 0.3");
        Assert.Equal(0, Cap().curPositionIndex);
        Assert.Equal(1, Count("sound: TurningSFX"));
        Assert.Equal(-10, CubeController.Instance.GetParentObject().transform.InverseTransformPoint(Cap().transform.position).x, 2);
        Do("swipe up");
        Assert.False(Cap().isGround);
        Assert.True(Said("sound: JumpingSFX"));
        Do("wait 0.3");
        Assert.True(Cap().transform.position.y > 23);
        Do("wait 1.3");
        Assert.True(Cap().isGround);
        Assert.True(Said("sound: LandSFX"));
        Do("drag 60", "drag 60", "drag 60");
        Assert.Equal(2, Cap().curPositionIndex);
    }

    [Fact]
    public void RowsScrollMeltAtTheEndLineAndScore()
    {
        Playing();
        var rows = Cubes().OrderBy(c => c.transform.position.z).ToArray();
        // Three cubes make a row, so rows[3] starts the second row; its 7.5-unit move in 0.3 s is
        // a speed of 25.
        Cube first = rows[0], next = rows[3];
        float y = first.transform.position.y, z = next.transform.position.z;
        Do("wait 0.3");
        Assert.Equal(z - 7.5f, next.transform.position.z, 1);
        Assert.True(first.transform.position.y < y - 2);
        Assert.Equal(10, Game().currentScore);
        Do("wait 0.4");
        Assert.False(first.gameObject.activeSelf);
        Do("wait 3.6");
        Assert.Equal(110, Game().currentScore);
        Assert.True(Said("log: currentDifficultyLevel: EASY"));
    }

    [Fact]
    public void GapsAndCracksDropTheCapUnlessLeftInTime()
    {
        Playing("nnn nnn n_n nnn nnn nnn nnn nnn nnn nnn");
        Do("wait 0.5");
        Assert.IsType<CokeCapStateDead>(Cap().GetCurrentState());
        Assert.True(Said("sound: CapFailSFX"));
        Do("wait 1.3");
        Assert.Equal(2, Game().remainingLife);

        Playing("nnn nnn ncn nnn nnn nnn nnn nnn nnn nnn");
        Do("wait 0.8");
        Assert.True(Said("sound: IceCubeBreakingSFX"));
        Assert.IsType<CokeCapStateDead>(Cap().GetCurrentState());

        Playing("nnn nnn ncn nnn nnn nnn nnn nnn nnn nnn");
        // Jumping at 0.55 s clears the crack: it still breaks, but the cap keeps playing and gets
        // praise.
        Do("wait 0.55", "swipe up", "wait 2");
        Assert.True(Said("sound: IceCubeBreakingSFX"));
        Assert.IsType<CokeCapStatePlay>(Cap().GetCurrentState());
        Assert.Contains(Text("feedbackText"), new[] { "CLOSE CALL!", "NICE SAVE!!" });
    }

    [Fact]
    public void BubblesScoreByStreakAndAMissResetsIt()
    {
        Playing("nnn nnn nbn nnn nbn nnn bnn nnn nnn nnn");
        Do("wait 0.7");
        Assert.Equal(2, Game().currentBubbleStreak);
        Assert.True(Said("sound: BubbleSFX"));
        var label = Get<ExtraScoreUI>();
        Assert.Equal("+100", label.scoreText.text);
        Do("wait 0.8");
        Assert.Equal(3, Game().currentBubbleStreak);
        Assert.True(Said("sound: BubbleSFX pitch 1.2"));
        Assert.Equal(300 + 40, Game().currentScore);
        Assert.True(label.transform.position.y > 20);
        Do("wait 1.2");
        // The bubble in the left lane of the seventh row passes the cap in lane 1, and the streak
        // falls back to 1, not 0.
        Assert.Equal(1, Game().currentBubbleStreak);
        Assert.False(label.gameObject.activeSelf);
    }
}
