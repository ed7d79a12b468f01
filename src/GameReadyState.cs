/*
 * Runs the countdown before play. Entry sets the tutorial hint flags, resets and respawns the
 * level when needed, and starts a three-second countdown. Each frame updates the UI countdown and
 * calls Play once the delay has passed. While this state is active, resuming the app opens the
 * pause screen.
 */
using UnityEngine;


public class GameReadyState : IState
{
	private bool isARMode;
	private bool restartGameSamePlace;
	private float startTime;
	private int delayStartTime = 3;

	public GameReadyState(bool isARMode, bool restartGameSamePlace)
	{
		this.isARMode = isARMode;
		this.restartGameSamePlace = restartGameSamePlace;
	}

	public void Enter()
	{	
		//easier to manage this way
		if (GameController.Instance.playTutorial) {
			// During the tutorial every hint is shown; otherwise each hint follows its saved
			// display flag.
			GameController.Instance.displayCrackTutorial = GameController.Instance.playTutorial;
			GameController.Instance.displayBubbleTutorial = GameController.Instance.playTutorial;
			GameController.Instance.displayCherryTutorial = GameController.Instance.playTutorial;
			GameController.Instance.displayCheckPointTutorial = GameController.Instance.playTutorial;
		} else {
			GameController.Instance.displayCrackTutorial = DataPersistenceController.Instance.DisplayCrackTutorial;
			GameController.Instance.displayBubbleTutorial = DataPersistenceController.Instance.DisplayBubbleTutorial;
			GameController.Instance.displayCherryTutorial = DataPersistenceController.Instance.DisplayCherryTutorial;
			GameController.Instance.displayCheckPointTutorial = DataPersistenceController.Instance.DisplayCheckPointTutorial;
		}
			
		// Reset and respawn happen for a non-AR start or an AR restart. An AR restart also
		// reapplies the cached rotation, position and height, so the platform returns to where it
		// was. An AR start with restartGameSamePlace false does neither here.
		if (isARMode == true && restartGameSamePlace == true) {
			GameController.Instance.Reset();
			CubeController.Instance.InitIceCubePlatform (Vector3.zero);
			CokeCapController.Instance.Spawn ();
			CubeController.Instance.ApplyCachedRotate();
			CubeController.Instance.ApplyCachedPosition();
			CubeController.Instance.ApplyCachedHeight();

		}else if(isARMode == false){
			GameController.Instance.Reset();
			CubeController.Instance.InitIceCubePlatform (Vector3.zero);
			CokeCapController.Instance.Spawn ();
		}
			
		GameUIController.Instance.SetGameReadyUI ();
		startTime = Time.time;

		SoundController.Instance.PlaySound ("CountDownSFX");

		GameController.appResumeEvent += OnResume;
	}

	public void Execute()
	{
		var elapsedTime = Time.time - startTime;
		// Example: at 0.4 s the countdown shows 3, at 1.2 s it shows 2, at 2.9 s it shows 1, and
		// after 3 s play begins.
		if (elapsedTime > delayStartTime) {
			GameController.Instance.Play();
		} else {
			GameUIController.Instance.countdown = delayStartTime - (int)elapsedTime;
		}
	}

	public void ExecuteLate()
	{

	}

	public void Exit()
	{
		GameController.appResumeEvent -= OnResume;
	}

	void OnResume(){
		GameUIController.Instance.gamePlayUI.PesssPause ();
	}



}
