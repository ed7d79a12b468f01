/*
 * Shows the game-over UI on entry and does nothing per frame.
 */
using UnityEngine;


public class GameOverState : IState
{
	public GameOverState()
	{
	}

	public void Enter()
	{	
		GameUIController.Instance.SetGameOverUI ();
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
