/*
 * Shows the pause UI on entry; its frame and exit hooks do nothing.
 */
using UnityEngine;


public class GamePauseState : IState
{

	public GamePauseState()
	{
	}

	public void Enter()
	{

		GameUIController.Instance.SetGamePauseUI();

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
