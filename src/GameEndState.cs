/*
 * Ends a life. On entry it stops the cube platform and cap, shows the end UI, and after half a
 * second calls UseRemainingLife, which moves to the use-life or game-over state. While this state
 * is active, resuming the app opens the pause screen.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class GameEndState : IState
{
	private float delayTimeToPlay = 0.5f;

	public GameEndState()
	{

	}

	public void Enter()
	{	
		CubeController.Instance.End ();
		CokeCapController.Instance.End ();

		GameUIController.Instance.SetGameEndUI();
		// The coroutine is started on GameController because this state class is not a
		// MonoBehaviour.
		GameController.Instance.StartCoroutine(EndGameSequence());
		GameController.appResumeEvent += OnResume;

	}

	public void Execute()
	{
	}

	public void ExecuteLate()
	{
		
	}

	public void Exit()
	{
		GameController.appResumeEvent -= OnResume;
	}

	IEnumerator EndGameSequence(){
		yield return new WaitForSeconds (delayTimeToPlay);
		GameController.Instance.UseRemainingLife ();
	}

	void OnResume(){
		GameUIController.Instance.gamePlayUI.PesssPause ();
	}



}
