/*
 * Chooses a pattern difficulty level for each moment of a run by walking an ordered list of timed
 * settings from a DifficultySetting asset, and raises the global game speed one step at a time.
 * Reset loads the settings into a queue and takes the first one as current.
 * UpdatePatternDifficulty discards settings whose window has passed and, inside a window, rolls
 * between that setting's begin and end levels. Start must run before Reset, because the queue is
 * created there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum DifficultyLevel
{
    EASY,
    MEDIUM,
    HARD,
    TUTORIAL
};
public class DifficultyController : MonoBehaviour
{
    public DifficultySetting difficultySetting;
    public static DifficultyController Instance;

    /// <summary>
    /// Holds the settings not yet reached, in array order. The active setting is kept separately in
    /// currentPatternSetting.
    /// </summary>
    Queue<DifficultySetting.PatternDifficultySetting> patternSettingQueue;

    DifficultySetting.PatternDifficultySetting currentPatternSetting;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
		patternSettingQueue = new Queue<DifficultySetting.PatternDifficultySetting>();
        Reset();
    }

    public void Reset()
    {
        //put all pattern settings into a Queue
        patternSettingQueue.Clear();

		int numSettings = difficultySetting.patternDifficultySettings.Length;
		for(int i=0;i<numSettings;i++){
			patternSettingQueue.Enqueue(difficultySetting.patternDifficultySettings[i]);
		}



		// With an empty settings array the current setting stays null, and UpdatePatternDifficulty
		// then always answers HARD.
		currentPatternSetting = null;
		if (numSettings > 0) {
			currentPatternSetting = patternSettingQueue.Dequeue ();
		}
    }

    public void UpdateGameSpeed()
    {
        //Speed is between a min and max speed;

        GameController.Instance.currentGameSpeed += difficultySetting.speedIncreaseRate;

        // Example: a speed of 4.9 with a rate of 0.2 and a max of 5 gives 5.1, which is clamped to
        // 5.
        if(GameController.Instance.currentGameSpeed >= difficultySetting.maxGameSpeed)
        {
            GameController.Instance.currentGameSpeed = difficultySetting.maxGameSpeed;
        }

        GameController.Instance.UpdateGameSpeed();
    }

    public DifficultyLevel UpdatePatternDifficulty(float gameElapsedTime)
    {
        //no settings are being used
        if (currentPatternSetting == null)
        {
            return DifficultyLevel.HARD;
        }
		if (currentPatternSetting.endEffectTime <= gameElapsedTime) {
			if (patternSettingQueue.Count > 0) {
				currentPatternSetting = patternSettingQueue.Dequeue ();
			} else {
				currentPatternSetting = null;
			}
			// The recursion skips every expired setting in one call. Once the queue is empty, the
			// null case returns HARD.
			return UpdatePatternDifficulty (gameElapsedTime);
		}else if (currentPatternSetting.startEffectTime <= gameElapsedTime && currentPatternSetting.endEffectTime > gameElapsedTime)
        {
            //calculate percent chance based on elapsed time and elapsed time range
            float effectTimeRange = currentPatternSetting.endEffectTime - currentPatternSetting.startEffectTime;

            float elapsedTimeSinceSettingStart = gameElapsedTime - currentPatternSetting.startEffectTime;

			// Time inside the window is mapped to 0..1 for the curve; for example, start 10, end
			// 30 and elapsed 20 evaluate the curve at 0.5. A window whose start equals its end can
			// never satisfy the branch test, so this division is never by zero.
			float percentChanceInTime = currentPatternSetting.patternSpawnCurve.Evaluate(elapsedTimeSinceSettingStart/effectTimeRange);
            
            //roll the chance
            float roll = Random.value;



			// If the curve gives 0.3, a roll below 0.3 picks the end level and any other roll
			// picks the begin level.
			if(roll < percentChanceInTime)
            {
                return currentPatternSetting.endPatternLevel;
            }else
            {
                return currentPatternSetting.beginPatternLevel;
            }

        }else
        {
            // Reached when the elapsed time is still before the current setting's start.
            return DifficultyLevel.HARD;
        }

    }

}
