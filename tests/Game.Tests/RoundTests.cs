/*
 * Checks what changes a round: the orange booster's invincibility, checkpoints that give points or
 * a life and raise the speed, losing a life, and the slow return to game speed afterwards.
 * Settings are changed on the live GameController to force each case.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Driver;

public class RoundTests
{
    [Fact]
    public void OrangeMakesTheCapInvincibleForItsDuration()
    {
        Load("Game", tutorialPlayed: true);
        Board("nnn nnn non _nn nnn nbn nnn nnn nnn nnn");
        // An interval of 0 lets the orange in the third row be taken at once; setting it back to
        // 10 afterwards keeps further oranges from spawning.
        Game().gameSetting.spawnOrangeBoosterInterval = 0;
        Do("wait 3.6", "wait 0.6");
        Assert.IsType<CokeCapStateInvincible>(Cap().GetCurrentState());
        Assert.Equal("SUPER", Text("feedbackText"));
        Assert.Equal("Super", SoundController.Instance.masterMixser.snapshot.name);
        // Invincibility runs the cubes at 75, three times the normal 25, and fills every empty
        // cube.
        Assert.Equal(75, CubeController.Instance.currentSpeed);
        Assert.False(Game().CanSpawnOrangeBooster());
        Game().gameSetting.spawnOrangeBoosterInterval = 10;
        Do("wait 0.2");
        Assert.DoesNotContain(Cubes(), c => c.type == IceCubeType.NONE);
        Do("wait 5");
        Assert.True(Game().collectedBubbleCount > 0);
        Assert.IsType<CokeCapStatePlay>(Cap().GetCurrentState());
        Assert.Equal(25, CubeController.Instance.currentSpeed);
        Assert.Equal(2, Count("sound: OrangeSFX"));
        Assert.False(Game().CanSpawnOrangeBooster());
        Do("wait 9.5");
        Assert.Equal(1, Game().collectedOrangeCount);
        Do("wait 5");
        Assert.Equal(2, Game().collectedOrangeCount);
    }

    [Fact]
    public void CheckpointGivesALifeOrPointsAndSpeedsTheGameUp()
    {
        Playing();
        Game().gameSetting.checkPointInterval = 3;
        // With a checkpoint interval of 3 the checkpoint is reached by 5.8 s. With all lives it
        // pays 1000 points and lifts the speed from 25 to 27 and the music pitch to 1.02.
        Do("wait 5.8");
        Assert.True(Said("log: ReachCheckPoint"));
        Assert.Equal("BONUS POINTS! / 1000", Text("feedbackText").Replace("\n", " / "));
        Assert.True(Game().currentScore >= 1000);
        Assert.Equal(27, Game().currentGameSpeed);
        Assert.Equal(27, CubeController.Instance.currentSpeed);
        Assert.True(Cap().currentGroundSpeed > CokeCapController.Instance.cokeCapSetting.groundSpeed);
        Assert.Equal(1.02f, Engine.objects.First(g => g.name == "Sound_InGameMusic").GetComponent<AudioSource>().pitch, 3);
        Assert.Contains(Analytics(), l => l.StartsWith("android: OnGameAnalyticsEvent(\"event\", \"game\", \"gameAction\", \"Check Point Reached-Score:"));

        Game().remainingLife = 2;
        Do("wait 3.2");
        Assert.Equal("BONUS LIFE!", Text("feedbackText"));
        Assert.Equal(3, Game().remainingLife);
    }

    [Fact]
    public void LosingALifeFillsTheRowsAndPlaysOnAfterTwoSecondsNotWhilePaused()
    {
        Playing("nnn nnn n_n nnn nnn nnn nnn nnn nnn nnn");
        Do("wait 0.5", "wait 0.7");
        Assert.IsType<GameEndState>(Typed("gameStateMachine"));
        // Pausing during the two seconds after the fall holds the life loss back; it lands only
        // after resume.
        Do("press GamePlayUI.PesssPause", "wait 2");
        Assert.Equal(3, Game().remainingLife);
        Do("press GamePlayUI.PressResume", "wait 0.5");
        Assert.Equal(2, Game().remainingLife);
        Assert.False(Shown("life3"));
        Assert.Equal("Get to the checkpoint to\nearn a life", Text("feedbackText"));
        Assert.True(Said("sound: ExtraLifeSFX"));
        // Empty cubes nearer than z 20 are filled before play goes on.
        Assert.DoesNotContain(Cubes(), c => c.type == IceCubeType.NONE && c.transform.position.z < 20);
        Do("wait 1.9");
        Assert.IsType<CokeCapStateIdle>(Cap().GetCurrentState());
        Do("wait 0.2");
        Assert.IsType<CokeCapStatePlay>(Cap().GetCurrentState());
        Assert.Equal(25, CubeController.Instance.currentSpeed);

        Game().remainingLife = 1;
        Do("wait 8");
        Assert.IsType<GameOverState>(Typed("gameStateMachine"));
        Assert.True(Shown("gameOver"));
    }

    /// <summary>
    /// Reads the named private instance field of GameController by reflection as a StateMachine. A
    /// wrong name makes GetField return null, and the line then throws NullReferenceException.
    /// </summary>
    static IState Typed(string field)
    {
        var machine = (StateMachine)typeof(GameController).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game());
        return machine.CurrentState;
    }

    [Fact]
    public void AfterALifeIsLostTheWorldSlowsThenReturnsToTheGameSpeed()
    {
        Playing();
        Game().gameSetting.checkPointInterval = 3;
        Do("wait 5.8");
        Game().gameSetting.checkPointInterval = 1000;
        Assert.Equal(27, Game().currentGameSpeed);
        Cap().SendMessage("StepOnBlankSpace");
        Do("wait 3.3");
        Assert.IsType<CokeCapStatePlay>(Cap().GetCurrentState());
        // 3.3 s after the forced fall the cap plays again while the world moves at a deceleration
        // speed of 2. Twenty seconds later the last row again covers 27 units a second, the speed
        // from before the fall.
        Assert.Equal(2, CokeCapController.Instance.GetDecelerationSpeed(), 1);
        Do("wait 20");
        var cube = Cubes().OrderBy(c => c.transform.position.z).Last();
        float z = cube.transform.position.z;
        Do("wait 1");
        Assert.Equal(27, z - cube.transform.position.z, 1);
    }
}
