/*
 * Drives the title, demo and in-game menu scenes through the static Driver helpers and checks what
 * the player would see and hear. Each test starts with Load of a scene. It then advances time and
 * taps buttons by passing command strings such as "wait 9.1" or "press Class.Method" to Do, and
 * reads results back through Text, Shown, Said, Find and Analytics. Timing matters: with the intro
 * on, the menu panel is still hidden at 8.9 s and shown at 9.1 s, so tests that press menu buttons
 * wait 9.1 s first.
 */
using UnityEngine;
using Xunit;
using static Driver;

public class TitleTests
{
    [Fact]
    public void FirstLaunchPlaysTheIntroThenTheMenu()
    {
        Load("Menu");
        var title = TitleUIController.Instance;
        Assert.True((bool)title.scene3DObjects._animator.values["intro"]);
        Do("wait 8.9");
        Assert.False(title.menuUI.panel.activeSelf);
        Do("wait 0.2");
        Assert.True(title.menuUI.panel.activeSelf);
        Assert.True(Said("sound: TitleMusic"));
        // With no saved score the label stays empty rather than reading "BEST: 0".
        Assert.Equal("", Text("highScore"));
    }

    [Fact]
    public void WithoutIntroTheMenuComesOnceSoundIsReadyWithTheBestScore()
    {
        Load("Menu");
        // The preference and the static flag are set after the first load, and the scene is loaded
        // again so the controller picks them up when it starts.
        PlayerPrefs.SetFloat("highScoreKey", 12345.7f);
        TitleUIController.showIntro = false;
        Player.Load("Menu");
        Do("wait 0.1");
        Assert.True(TitleUIController.Instance.menuUI.panel.activeSelf);
        Assert.False(TitleUIController.Instance.scene3DObjects._animator.values.ContainsKey("intro"));
        // 12345.7 is cut to 12345, not rounded to 12346, and printed with a thousands separator.
        Assert.Equal("BEST: 12,345", Text("highScore"));
    }

    [Fact]
    public void MenuButtonsLeadToTheirScenesAndBackToTheHost()
    {
        Load("Menu");
        Do("wait 9.1", "press TitleUIController.PressTutorial");
        Assert.True(TitleUIController.Instance.tutorialUI.panel.activeSelf);
        Do("press TitleUIController.PressBackToTitle");
        Assert.False(TitleUIController.Instance.tutorialUI.panel.activeSelf);

        // The true argument is what sets startGameFromHowToPlay, checked two lines below.
        Do("press TitleUIController.PressGotoARScene true");
        Assert.Equal("AR", Engine.sceneName);
        Assert.True(TitleUIController.startGameFromHowToPlay);
        Assert.Contains("android: OnGameAnalyticsEvent(\"event\", \"buttonTap\", \"buttonName\", \"Start Game\")", Analytics());

        Load("Menu");
        Do("wait 9.1", "press TitleUIController.PressGotoGameScene");
        Assert.Equal("Game", Engine.sceneName);

        Load("Menu");
        Do("wait 9.1", "press TitleUIController.PressBackToNative");
        Assert.Contains("android: OnGameAnalyticsEvent(\"event\", \"buttonTap\", \"buttonName\", \"ExitGame-Title\")", Analytics());
        // Leaving for the host stops the title music as well as quitting.
        Assert.False(SoundController.Instance.IsPlaying("TitleMusic"));
        Assert.True(Application.quit);
    }

    [Fact]
    public void BackKeyAsksBeforeQuittingAndStopsTime()
    {
        Load("Menu");
        Do("wait 9.1", "back");
        Assert.True(Shown("exitGamePopupPanel"));
        // The exit popup freezes time while it is open, and No sets it running again.
        Assert.Equal(0, Time.timeScale);
        Do("press TitleUIController.PressExitNo");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("exitGamePopupPanel"));
        Do("back", "press TitleUIController.PressExitYes");
        Assert.True(Application.quit);

        Playing();
        // After two back presses and No, time runs again at normal speed.
        Do("back", "back", "press GameUIController.PressExitNo");
        Assert.Equal(1, Time.timeScale);
        // Once paused, time stays at 0 after No, so the popup returns to the paused state it found
        // rather than always restoring 1. Resuming and then choosing Yes leaves time at 1.
        Do("press GamePlayUI.PesssPause", "back");
        Assert.Equal(0, Time.timeScale);
        Do("press GameUIController.PressExitNo");
        Assert.Equal(0, Time.timeScale);
        Do("press GamePlayUI.PressResume", "back", "press GameUIController.PressExitYes");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Application.quit);
    }

    [Fact]
    public void TitleAnimationEventsFadeTheMessagePlaySoundsAndHide()
    {
        Load("Menu");
        var message = TitleUIController.Instance.menuUI.titleMessage;
        Do("send TitleAnimation ShowTitleMessage", "wait 0.2");
        Assert.True(message.gameObject.activeSelf);
        // 0.2 s into the fade the alpha is partway, between 0.3 and 0.6, and it reaches full
        // opacity by 0.6 s.
        Assert.InRange(message.color.a, 0.3f, 0.6f);
        Do("wait 0.4");
        Assert.Equal(1, message.color.a);
        Do("send TitleAnimation EndTitleMessage", "wait 0.6");
        Assert.Equal(0, message.color.a);
        // Fading out ends with the message object switched off, not only transparent.
        Assert.False(message.gameObject.activeSelf);
        Do("send TitleAnimation CapPopsEvent");
        Assert.True(Said("sound: PopsSFX"));
        Do("send TitleAnimation CompleteAnimation");
        Assert.False(Shown("TitleAnimation"));
    }

    [Fact]
    public void DecorationsBobSpinTintAndRoll()
    {
        Load("Menu");
        Do("wait 9.1");
        var bottle = Find("Bottle").transform;
        var indicator = Find("Indicator").transform;
        var model = Find("CapModel").transform;
        float y = bottle.localPosition.y;
        Quaternion spin = indicator.rotation, roll = model.rotation;
        Do("wait 1");
        Assert.NotEqual(y, bottle.localPosition.y);
        // After one second the bottle has moved but stays within half a unit of its base, while
        // the indicator pulses between 0.8 and 1.2 scale.
        Assert.InRange(bottle.localPosition.y, -0.5f, 0.5f);
        Assert.NotEqual(spin.eulerAngles.y, indicator.rotation.eulerAngles.y);
        Assert.InRange(indicator.localScale.x, 0.8f, 1.2f);
        Assert.NotEqual(roll.eulerAngles.y, model.rotation.eulerAngles.y);
        Assert.Equal(0.4f, Find("Shadow").GetComponent<Renderer>().material.color.a);
    }

    [Fact]
    public void DemoAndTitleMenusShowLoadingDotsThenTheirPanel()
    {
        Load("Demo");
        Do("wait 0.1");
        // The dots grow over time: one dot at 0.1 s and four at 1.3 s, and the panel is gone by
        // 2.5 s.
        Assert.Equal("Loading.", Text("loadingText"));
        Do("wait 1.2");
        Assert.Equal("Loading....", Text("loadingText"));
        Do("wait 1.2");
        Assert.False(Shown("loadingPanel"));
        Assert.Equal("BEST: 0", Text("highScore"));
        Do("press DemoUI.ScaleChange 0.3", "press DemoUI.PressTutorial");
        // ScaleChange logs the slider value it receives.
        Assert.True(Said("log: value:0.3"));
        Assert.True(Shown("tutorialPannel"));
        Do("press DemoUI.PressGotoGameScene");
        Assert.Equal("Game", Engine.sceneName);

        Load("Title");
        Do("wait 2.5");
        Assert.False(Shown("loadingPanel"));
        // In Title the panel is hidden at 2.5 s, yet the text still reads two dots.
        Assert.Equal("Loading..", Text("loadingText"));
        Do("press TitleMenuUI.PressTutorial");
        Assert.True(Shown("tutorialUI"));
        Assert.False(Shown("TitleMenuUI.PressGotoARScene"));
    }

    [Fact]
    public void AnimationEndEventReachesTheParent()
    {
        Load("Menu");
        Do("send IntroCap OnAnimationComplete");
        Assert.True(Said("sound: CapFailSFX"));
        // With sendToParent on, the parent receives CapLandingEvent and plays CapFailSFX. Turning
        // it off leaves CapLandingEvent without a receiver, which is reported as an error.
        Find("IntroCap").GetComponent<SendAnimationEvent>().sendToParent = false;
        Do("send IntroCap OnAnimationComplete");
        Assert.True(Said("error: SendMessage CapLandingEvent has no receiver!"));
    }
}
