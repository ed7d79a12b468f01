/*
 * Runs active gameplay. Entry starts the cube platform and the cap and shows either the tutorial
 * or the normal play UI. Each frame advances the run timers on the GameController and, outside
 * tutorial mode, requests a checkpoint row every checkPointInterval seconds. While this state is
 * active, resuming the app opens the pause screen.
 */
using UnityEngine;


public class GamePlayState : IState
{
    GameController gameController;
	bool startWithTutorial;
	public GamePlayState(GameController gameController, bool startWithTutorial)
    {
        this.gameController = gameController;
		this.startWithTutorial = startWithTutorial;
    }

    public void Enter()
    {

		CubeController.Instance.Play();
		CokeCapController.Instance.Play();
		
  		if(startWithTutorial){
			GameUIController.Instance.SetGameTutotrialUI();
  		}else{
			GameUIController.Instance.SetGamePlayUI();
		}

		GameController.appResumeEvent += OnResume;
    }

    public void Execute()
    {
        //just increment timer here, game difficulty will be controlled by the gameController;
        gameController.totalGamePlayingTime += Time.deltaTime;

        //check point elapsed time 
        gameController.currentCheckPointElapsedTime += Time.deltaTime;
        if (gameController.currentCheckPointElapsedTime >= gameController.gameSetting.checkPointInterval)
        {
            // Resetting to 0 discards any overshoot: with an interval of 30, a frame that ends at
            // 30.02 starts the next count from 0.
            gameController.currentCheckPointElapsedTime = 0;
			if (!PatternPooler.Instance.IsTutorialMode) {
				EndOfLine.Instance.spawnCheckPointRow = true;
			}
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
