/*
 * A state whose only action is refreshing the life icons on Enter; its other steps are empty.
 */
using UnityEngine;

public class UIGameUseLiftState : IState
{
    private GameUIController gameUIController;

    public UIGameUseLiftState(GameUIController gameUIController)
    {
        this.gameUIController = gameUIController;
    }

    public void Enter()
    {
        gameUIController.gamePlayUI.UpdateLiveIcons();
    }

    public void Execute()
    {

    }

    public void ExecuteLate()
    {
        
    }

    public void Exit()
    {
   
    }
}
