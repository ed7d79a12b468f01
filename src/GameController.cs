/*
 * Holds the run's score, speed, lives, counters and tutorial flags, and drives a state machine
 * whose current state is updated every frame. Start decides whether to play the tutorial, waits
 * for the cube platform to report ready, then enters either the ready state or, in AR mode, the
 * surface search state. AR plane events and public methods such as Play, UseRemainingLife and End
 * then move the machine between states. Reset restores run values from GameSetting and resets the
 * difficulty and UI controllers. States subscribe to appResumeEvent, which fires when the app
 * returns from the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GameController : MonoBehaviour
{
    [HideInInspector]
    public float currentGameSpeed; //current game speed
	[HideInInspector]
    public float currentInvincibleDuration; //current invincible duration
	[HideInInspector]
    public float currentCheckPointElapsedTime;
	[HideInInspector]
    public float remainingLife = 3;
	[HideInInspector]
    public float totalGamePlayingTime;
	[HideInInspector]
	public float currentScore;
	[HideInInspector]
	public float currentBubbleStreak = 1;

	[HideInInspector]
	public int collectedBubbleCount;

	[HideInInspector]
	public int collectedOrangeCount;

	[HideInInspector]
	public int passedCheckpointCount;

	[HideInInspector]
	public int livesLostCount;

	public bool ARModeOn = true;

	[HideInInspector]
	public bool playTutorial = true;
	[HideInInspector]
	public bool displayCherryTutorial = true;
	[HideInInspector]
	public bool displayBubbleTutorial = true;
	[HideInInspector]
	public bool displayCrackTutorial = true;
	[HideInInspector]
	public bool displayCheckPointTutorial = true;

    public GameSetting gameSetting;

    public static GameController Instance;

    /// <summary>
    /// Seconds left until an orange booster may spawn. The value keeps falling below zero until
    /// SetSpawnOrangeTime refills it.
    /// </summary>
    float currentOrangeSpawnTime = -1;

    StateMachine gameStateMachine = new StateMachine(); //state machine for handling game state

    Vector3 spawnPosition = Vector3.zero;

    private void Awake()
    {
        Instance = this;
		Utility.DebugLogOn = gameSetting.debugLog;
    }

    // Use this for initialization
    IEnumerator Start()
    {


		// Starting from the how-to-play screen forces the tutorial. Otherwise the tutorial plays
		// only if it has not been recorded as played.
		if (TitleUIController.startGameFromHowToPlay) {
			playTutorial = true;
		} else {
			playTutorial = !DataPersistenceController.Instance.IsTutorialPlayed;
		}

        // Checking once per frame keeps the state machine idle until the cube platform is ready; a
        // half-second wait follows.
        while (!CubeController.Instance.ready)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

		// The cap controller receives the start speed and the per-step speed increase before any
		// state is entered.
		CokeCapController.Instance.SetIncreaseRates (gameSetting.startGameSpeed, DifficultyController.Instance.difficultySetting.speedIncreaseRate);

		if (!ARModeOn) {
			gameStateMachine.ChangeState (new GameReadyState (ARModeOn, false));
		} else {
			gameStateMachine.ChangeState (new GameFindSurfaceState(true));
		}

    }

    private void OnEnable()
    {
        // Paired with the removals in OnDisable, so a disabled controller receives no plane
        // events.
        ARPlaneChooser.ARPlaneSelected += OnARPlaneSelected;
        ARPlaneChooser.ARPlaneAdded += OnPlaneAdded;
    }

    private void OnDisable()
    {
        ARPlaneChooser.ARPlaneSelected -= OnARPlaneSelected;
        ARPlaneChooser.ARPlaneAdded -= OnPlaneAdded;
    }

    void Update()
    {
        gameStateMachine.ExecuteStateUpdate();
    }

    void OnARPlaneSelected(Vector3 _spawnPosition)
    {
        Utility.DebugLog("OnARPlaneSelected");
        spawnPosition = _spawnPosition;
        // The chosen point is stored so GoToARScaleAndRotate can return to the same spot later.
        gameStateMachine.ChangeState(new GameScaleRotateState(spawnPosition));
    }

    void OnPlaneAdded()
    {
        Utility.DebugLog("OnPlaneAdded");
    }


    public void Play()
    {
        gameStateMachine.ChangeState(new GamePlayState(this,playTutorial));
    }

    public void GoToARScaleAndRotate()
    {
        gameStateMachine.ChangeState(new GameScaleRotateState(spawnPosition));
    }

    public void GotoFindSurface()
    {
        gameStateMachine.ChangeState(new GameFindSurfaceState(false));
    }

    public void UseRemainingLife()
    {
        // Example: starting with 3 lives, the first two calls go to the use-life state and the
        // third leaves 0 and goes to game over.
        remainingLife--;
        livesLostCount++;
		//back to game use life state if player still has life left
		if (remainingLife > 0) {
			//turn off stuff
			gameStateMachine.ChangeState (new GameUseLifeState ());
		} else {
			gameStateMachine.ChangeState (new GameOverState ());
		}
    }


    public void End(){
		gameStateMachine.ChangeState (new GameEndState ());
    }

    public void Reset()
    {
        //set values to game settings values
        totalGamePlayingTime = 0;
        currentGameSpeed = gameSetting.startGameSpeed;
        currentInvincibleDuration = gameSetting.startInvincibleDuration;
        remainingLife = gameSetting.maxNumLife;
        currentScore = 0;
        currentCheckPointElapsedTime = 0;

        currentOrangeSpawnTime = -1;

		currentBubbleStreak = 1;

		collectedBubbleCount = 0;
		collectedOrangeCount = 0;
		passedCheckpointCount = 0;
		livesLostCount = 0;

        // Starting the countdown at the full interval means no booster can spawn during the first
        // spawnOrangeBoosterInterval seconds of a run.
        SetSpawnOrangeTime();

        // Reloads the pattern settings queue so the difficulty windows start over with each run.
        DifficultyController.Instance.Reset();

        GameUIController.Instance.Reset();
    }

    public void RestartGame()
    {
        //reset game
		gameStateMachine.ChangeState(new GameReadyState(ARModeOn ,true));
    }

    public void StartGame()
    {
        gameStateMachine.ChangeState(new GameReadyState(ARModeOn ,false));
    }

    public void ReachCheckPoint()
    {

		// A checkpoint restores one life while below the maximum; otherwise it adds 1000 points.
		Utility.DebugLog ("ReachCheckPoint");
        //bonus score or extra life
        if(remainingLife < gameSetting.maxNumLife)
        {
			remainingLife++;
			GameUIController.Instance.gamePlayUI.UpdateLiveIcons ();
			GameUIController.Instance.gamePlayUI.Feedback("BONUS LIFE!", false, 1);

        }else{
			GameUIController.Instance.gamePlayUI.Feedback("BONUS POINTS!\n1000", false, 1);
			Instance.currentScore += 1000;
		}

		// Only checkpoints outside tutorial mode count toward stats, pitch and speed. A checkpoint
		// reached in tutorial mode instead turns the tutorial off and saves that it was played.
		if (!PatternPooler.Instance.IsTutorialMode) {
			passedCheckpointCount++;


			string analyticEventString = "Check Point Reached-Score:{0}-Bubbles:{1}-Cherries:{2}-Checkpoints:{3}";
			string fullString = string.Format (analyticEventString, (int)currentScore, collectedBubbleCount, collectedOrangeCount, passedCheckpointCount);
			AnalyticsController.GameAction (fullString);

				// Music pitch rises by 0.02 per checkpoint; for example, 5 checkpoints give a
				// pitch of 1.1.
				float newPitch = 1 + Instance.passedCheckpointCount * 0.02f;
				SoundController.Instance.ChangePitch ("InGameMusic", newPitch);

			DifficultyController.Instance.UpdateGameSpeed ();
		} else {
			Instance.playTutorial = false;
			DataPersistenceController.Instance.IsTutorialPlayed = true;
		}
		SoundController.Instance.PlaySound ("CheckPointSFX");

    }

    public void UpdateGameSpeed()
    {
        // Passes currentGameSpeed, which the caller has already updated, on to the cube platform
        // and the cap.
        CubeController.Instance.UpdateSpeed();
        CokeCapController.Instance.UpdateSpeed();
    }

    public float GetSpeedIncreasedSinceStart()
    {
        return currentGameSpeed - gameSetting.startGameSpeed;
    }

    //Check whether game can spawn an Orange Booster
    public bool CanSpawnOrangeBooster()
    {
        // No booster can spawn while the cap is invincible, even when the countdown has run out.
        if(CokeCapController.Instance.IsInvincible())
        {
            return false;
        }

        if(currentOrangeSpawnTime <= 0)
        {
            return true;
        }else
        {
            return false;
        }
    }

    public void SetSpawnOrangeTime()
    {
        currentOrangeSpawnTime = gameSetting.spawnOrangeBoosterInterval;
    }

    public void UpdateSpawnOrangeTime()
    {
        // The countdown advances only when this is called, by that frame's delta time. With a time
        // scale of 0 it does not move.
        currentOrangeSpawnTime -= Time.deltaTime;
    }

    //do not use Time.deltaTime in method 
    // Call this method to pause/resume game
    public void GamePuase(bool pause)
    {
        if (pause == true)
        {
            // A time scale of 0 also stops WaitForSeconds delays and the deltaTime-based timers in
            // GamePlayState.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

	public static System.Action appResumeEvent;
	void OnApplicationPause (bool pauseStatus)
	{
		// Only the return to the foreground (pauseStatus false) raises the event. The state active
		// at that moment decides how to respond.
		if(!pauseStatus){
			if (appResumeEvent != null) {
				appResumeEvent ();
			}
		}
	}

}
