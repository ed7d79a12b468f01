/*
 * A pause state whose steps are all empty; the constructor ignores its controller argument.
 */
using UnityEngine;

public class UIGamePauseState : IState
{
    public UIGamePauseState(GameUIController gameUIController)
    {
    }

    public void Enter()
    {
        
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
