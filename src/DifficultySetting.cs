using UnityEngine;

[CreateAssetMenu(fileName = "DifficultySetting", menuName = "CubeHopper/DifficultySetting", order = 1)]
public class DifficultySetting : ScriptableObject 
{
    /// <summary>
    /// One stage of difficulty ramping between a begin and an end pattern level over a time window.
    /// </summary>
    [System.Serializable]
    public class PatternDifficultySetting
    {
        public float startEffectTime;   //start lerpping time ( @Record time ) 
        /// <summary>
        /// Defaults to 1 so the ramp window is never zero-length unless set so.
        /// </summary>
        public float endEffectTime = 1.0f;     //time to lerp to crystalized pattern ( @PatternSetting.cs )

        public DifficultyLevel beginPatternLevel;      // Beginning Level
        public DifficultyLevel endPatternLevel;        // Goal Level
        /// <summary>
        /// Maps progress within the window to which pattern stage is chosen.
        /// </summary>
        public AnimationCurve patternSpawnCurve;       // determine which stages of fractals to pick
    }
    public PatternDifficultySetting[] patternDifficultySettings;

    /// <summary>
    /// Game speed grows at this rate and is capped at maxGameSpeed.
    /// </summary>
    public float speedIncreaseRate = 2.0f;      // gamespeed incresing rate
    public float maxGameSpeed = 50.0f;          // maxium game speed
}
