using UnityEngine;

public class UIGameTapPositionState : IState
{
    private GameUIController gameUIController;
    public UIGameTapPositionState(GameUIController gameUIController)
    {
        // screenName is set once at construction, not on each Enter.
        gameUIController.screenName = "GAME PLACEMENT";
        this.gameUIController = gameUIController;
    }

    public void Enter()
    {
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
