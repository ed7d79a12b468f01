/*
 * Placement state that only toggles the tap-to-position UI: shown on Enter with the "GAME
 * PLACEMENT" screen name, hidden on Exit.
 */
using UnityEngine;

public class UIGameTapPositionState : IState
{
    private GameUIController gameUIController;
    public UIGameTapPositionState(GameUIController gameUIController)
    {
        this.gameUIController = gameUIController;
    }

    public void Enter()
    {
        gameUIController.screenName = "GAME PLACEMENT";
        gameUIController.tapToPositionUI.SetActive(true);
    }

    public void Execute()
    {
    }

    public void ExecuteLate()
    {
    }

    public void Exit()
    {
        gameUIController.tapToPositionUI.SetActive(false);
    }
}
