/*
 * Gameplay UI state: entering it sets the screen name, and each Execute call refreshes the score
 * display through gamePlayUI.UpdateScore.
 */
using UnityEngine;

public class UIGamePlayState : IState
{
    private GameUIController gameUIController;
    public UIGamePlayState(GameUIController gameUIController)
    {
        this.gameUIController = gameUIController;
    }

    public void Enter()
    {
        gameUIController.screenName = "GAME PLAY";
    }

    public void Execute()
    {
        gameUIController.gamePlayUI.UpdateScore();
    }

    public void ExecuteLate()
    {
    }

    public void Exit()
    {
     
    }
}
