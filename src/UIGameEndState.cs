/*
 * A game-end UI state whose constructor, Enter, Execute and Exit all do nothing.
 */
using UnityEngine;


public class UIGameEndState : IState 
{
    public UIGameEndState(GameUIController gameUIController)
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
