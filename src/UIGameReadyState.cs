/*
 * Pre-game countdown state. Enter switches from title to in-game music under the lowpass snapshot,
 * resets and shows the gameplay UI with its countdown text, and hides the white mask. Execute
 * copies the controller's countdown into that text on each call, and Exit hides it.
 */
using UnityEngine;

public class UIGameReadyState : IState
{
    private GameUIController gameUIController;
    public UIGameReadyState(GameUIController gameUIController)
    {
        this.gameUIController = gameUIController;
    }

    public void Enter()
    {
        SoundController.Instance.ApplyLowpassSnapshot();
        SoundController.Instance.StopSound("TitleMusic");
        SoundController.Instance.PlaySound("InGameMusic", 1.0f);
        gameUIController.gamePlayUI.Reset();
        gameUIController.gamePlayUI.gameObject.SetActive(true);
        gameUIController.gamePlayUI.gameOver.whiteMaskBG.SetActive(false);
        gameUIController.gamePlayUI.countDownText.gameObject.SetActive(true);
        gameUIController.screenName = "GAME PLAY";
    }

    public void Execute()
    {
        gameUIController.gamePlayUI.countDownText.text = gameUIController.countdown.ToString();
    }

    public void ExecuteLate()
    {
    }

    public void Exit()
    {
        gameUIController.gamePlayUI.countDownText.gameObject.SetActive(false);
    }
}
