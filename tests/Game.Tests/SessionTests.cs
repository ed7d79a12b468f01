/*
 * Checks the session around the rounds: game over with its counted-up summary and the buttons out
 * of it, the tutorial and its saved flags, pause and sound settings, messages from the host app
 * and the camera background. GameOver reaches the summary by playing Deadly with one life left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Driver;

public class SessionTests
{
    /// <summary>
    /// The second row holds a bubble and the third a gap in the cap's middle lane, so one bubble is
    /// collected before the fall.
    /// </summary>
    const string Deadly = "nnn nbn n_n nnn nnn nnn nnn nnn nnn nnn";

    static void GameOver()
    {
        Playing(Deadly);
        Game().remainingLife = 1;
        Do("wait 2");
        Assert.True(Shown("gameOver"));
    }

    [Fact]
    public void GameOverCountsUpSavesABeatenHighScoreAndOffersTheWayOn()
    {
        GameOver();
        float score = Game().currentScore;
        // The saved high score already equals the new score while the summary still counts up from
        // 0. NEW HIGH SCORE shows by 3.6 s, the full score in N0 format by 5.6 s and the bubble
        // count 1x by 8.6 s.
        Assert.Equal(score, PlayerPrefs.GetFloat("highScoreKey"));
        Assert.Equal("0", GamePlayUI().gameOver.scoreText.text);
        Assert.False(Shown("playAgainButton"));
        Assert.Contains("android: OnGameAnalyticsEvent(\"event\", \"game\", \"gameAction\", \"Game Over-Score:" + score + "-Bubbles:1-Cherries:0-Checkpoints:0-Lives Lost:1\")", Analytics());
        Do("wait 3.6");
        Assert.Equal("NEW HIGH SCORE", GamePlayUI().gameOver.scoreLabel.text);
        Assert.NotEqual(score.ToString(), GamePlayUI().gameOver.scoreText.text);
        Do("wait 2");
        Assert.Equal(score.ToString("N0"), GamePlayUI().gameOver.scoreText.text);
        Assert.Equal("0x", GamePlayUI().gameOver.collectedBubbleValue.text);
        Do("wait 3");
        Assert.Equal("1x", GamePlayUI().gameOver.collectedBubbleValue.text);
        Assert.Equal("0x", GamePlayUI().gameOver.collectedOrangeValue.text);

        Do("press GamePlayUI.PressRestartGame", "wait 0.1");
        Assert.Equal("3", Text("countDownText"));
        Assert.Equal(3, Game().remainingLife);
        // A restart gives a fresh countdown, three lives and still three move targets for the cap.
        Assert.Equal(3, Engine.objects.Count(g => g.name.StartsWith("cokeCapMoveTargetObject")));
        Game().remainingLife = 1;
        Do("wait 5.5");
        // This second game over does not beat the saved score, so the label reads SCORE.
        Assert.Equal("SCORE", GamePlayUI().gameOver.scoreLabel.text);

        // Each exit button is checked from a fresh game over and must reach its scene within 0.6
        // s.
        foreach (var (button, scene) in new[] { ("GameUIController.PressTryAgain", "AR"), ("GameUIController.PressScanAgain", "AR"), ("GamePlayUI.PressResetAR", "Game"), ("GameUIController.PressBackToTitle", "Menu") })
        {
            GameOver();
            Do("press " + button, "wait 0.6");
            Assert.Equal(scene, Engine.sceneName);
        }
        Assert.False(TitleUIController.showIntro);

        GameOver();
        Do("wait 3.6", "press GameUIController.PressExitGame", "wait 0.6");
        Assert.Contains("android: OnGameAnalyticsEvent(\"event\", \"buttonTap\", \"buttonName\", \"ExitGame-Game Summary\")", Analytics());
        Assert.Equal("Menu", Engine.sceneName);
        Assert.True(Application.quit);
    }

    static GamePlayUI GamePlayUI() { return GameUIController.Instance.gamePlayUI; }

    [Fact]
    public void TutorialWalksThroughTheSwipesAndIsSavedWithItsHintsShownOnce()
    {
        Load("Game");
        Do("wait 3.6");
        // Without the saved tutorial flag the game starts in tutorial mode with two lives. The
        // tutorial's checkpoint raises them to three and saves the flag and the three hint flags.
        Assert.Equal(2, Game().remainingLife);
        Do("wait 0.5");
        foreach (var (prompt, swipe, praise) in new[] { ("SWIPE RIGHT", "right", "GOOD!"), ("SWIPE LEFT", "left", "NICE!"), ("SWIPE UP TO JUMP", "up", "NICE\nJUMP") })
        {
            Assert.Equal(prompt, Text("description"));
            Do("swipe " + swipe);
            Assert.Equal(praise, Text("feedbackText"));
            Do("wait 2");
        }
        Assert.True(PatternPooler.Instance.IsTutorialMode);
        Do("wait 4.2");
        Assert.True(Said("log: ReachCheckPoint"));
        Assert.Equal(3, Game().remainingLife);
        Assert.Equal(1, PlayerPrefs.GetInt("isTutorialPlayed"));
        Assert.False(PatternPooler.Instance.IsTutorialMode);
        Assert.Equal("GAME PLAY", GameUIController.Instance.screenName);
        foreach (var key in new[] { "displayCrackTutorial", "displayBubbleTutorial", "displayCheckPointTutorial" })
            Assert.Equal(1, PlayerPrefs.GetInt(key));

        // A reload reads the saved flags, so play starts at once with three lives, and within 6 s
        // no hint text is shown except the invincibility one.
        Player.Load("Game");
        Do("wait 3.6");
        Assert.IsType<CokeCapStatePlay>(Cap().GetCurrentState());
        Assert.Equal(3, Game().remainingLife);
        Do("wait 6");
        Assert.DoesNotContain(Engine.objects, g => g.name == "TutorialText" && g.activeInHierarchy && g.GetComponent<PropTutorialTextUI>().text.text != "Roll with invincibility");
    }

    [Fact]
    public void PauseStopsTimeAndSoundAndTheTogglesAreSaved()
    {
        Playing();
        Do("press GamePlayUI.PesssPause");
        var cube = CubeController.Instance.GetParentObject().GetComponentsInChildren<Cube>().Last();
        float z = cube.transform.position.z;
        Do("wait 1");
        Assert.Equal(z, cube.transform.position.z);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Lowpass", SoundController.Instance.masterMixser.snapshot.name);
        // The button names what a press will do: SOUND OFF while sound plays, and after the press
        // master volume is at -80.
        Assert.Equal("SOUND OFF", Text("soundButtonText"));
        Do("press GamePlayUI.PressSound");
        Assert.Equal("SOUND ON", Text("soundButtonText"));
        Assert.Equal(-80, SoundController.Instance.masterMixser.volumes["masterVol"]);
        Do("toggle SFXToggle");
        Assert.Equal(-10, SoundController.Instance.masterMixser.volumes["sfxVol"]);
        Do("toggle SFXToggle", "toggle MusicToggle");
        // After two SFX toggles and one music toggle, -80 goes with a saved mute of 1, and -22 for
        // music goes with a mute of 0.
        Assert.Equal(-80, SoundController.Instance.masterMixser.volumes["sfxVol"]);
        Assert.Equal(-22, SoundController.Instance.masterMixser.volumes["musicVol"]);
        Assert.Equal(1, PlayerPrefs.GetInt("sfxMute"));
        Assert.Equal(0, PlayerPrefs.GetInt("musicMute"));
        Do("press GamePlayUI.PressResume");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Normal", SoundController.Instance.masterMixser.snapshot.name);
        Assert.False(Shown("soundButtonText"));
        // Going to the background and back leaves the game paused, with the sound button shown
        // again.
        Do("background", "foreground");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("soundButtonText"));
    }

    [Fact]
    public void HostAppMessagesShowTheARSettingPopupAndResetTheGame()
    {
        Playing();
        // A failure status shows the popup with the message's title and text; a success status
        // hides it again.
        Do("send NativeBridge HandleARSettingResponse {\"status\":\"failure\",\"title\":\"Camera\",\"message\":\"Allow the camera\"}");
        var popup = GameUIController.Instance.arSettingErrorPopup;
        Assert.True(popup.panel.activeSelf);
        Assert.Equal("Camera", popup.titleText.text);
        Assert.Equal("Allow the camera", popup.messageText.text);
        Do("send NativeBridge HandleARSettingResponse {\"status\":\"success\"}");
        Assert.False(popup.panel.activeSelf);
        Do("send NativeBridge ResetGame", "wait 0.1");
        Assert.Equal("Menu", Engine.sceneName);
        Assert.True((bool)TitleUIController.Instance.scene3DObjects._animator.values["intro"]);
    }

    [Fact]
    public void GameSceneBackgroundFollowsTheCameraFeed()
    {
        Load("Game", tutorialPlayed: true);
        Do("wait 0.1");
        var background = Find("Background");
        // The fitter's ratio is 1080/1920. A mirrored feed flips the y scale to -1, and a 90° turn
        // gives a z angle of 270, that is -90.
        Assert.Equal(1080f / 1920, background.GetComponent<AspectRatioFitter>().aspectRatio, 3);
        Assert.Equal(1, background.transform.localScale.y);
        var feed = (WebCamTexture)background.GetComponent<RawImage>().texture;
        feed.videoVerticallyMirrored = true;
        feed.videoRotationAngle = 90;
        Do("wait 0.1");
        Assert.Equal(-1, background.transform.localScale.y);
        Assert.Equal(270, background.transform.localEulerAngles.z, 1);
    }
}
