/*
 * Placement state that shows the scale-and-rotate UI while active and hides it on Exit. Entering
 * it also logs a "Scan Success" analytics action and sets the screen name.
 */
using UnityEngine;

public class UIGameScaleRotateState : IState {
    private GameUIController gameUIController;
    public UIGameScaleRotateState(GameUIController gameUIController)
    {
        this.gameUIController = gameUIController;
    }

    public void Enter()
    {
        gameUIController.screenName = "GAME PLACEMENT";
        AnalyticsController.GameAction("Scan Success");
        gameUIController.scaleRotateUI.gameObject.SetActive(true);
    }

    public void Execute()
    {
       
    }

    public void ExecuteLate()
    {
    }

    public void Exit()
    {
        gameUIController.scaleRotateUI.gameObject.SetActive(false);
    }
}
