/*
 * Supplies board rows one at a time from configured BoardPatterns. Start sorts the patterns by
 * difficulty level; GetNextRowPattern reads the current pattern from its end, three cells per row,
 * and when its rows run out picks the next pattern, either at the difficulty DifficultyController
 * gives for the total play time or in list order. A positioning pattern and a tutorial mode
 * override that choice, and Reset and the IsTutorialMode setter restart it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatternPooler : MonoBehaviour
{
    public static PatternPooler Instance;

    public PatternSetting patternSetting;
    public BoardPattern positionPattern;

    /// <summary>
    /// Next index into the full patterns list, used only when random selection is off.
    /// </summary>
    private int curentPatterIndex = 0;
    private int currentRow = 0;
    private BoardPattern currentPattern;    
    private int patternMaxRow;
    private int patternMaxCount;
    private List<BoardPattern> tutorialPatterns;
    private List<BoardPattern> easyPatterns;
    private List<BoardPattern> mediumPatterns;
    private List<BoardPattern> hardPatterns;
    private List<BoardPattern> currenpatterns;
    private List<BoardPattern> patterns;
    private bool isTutorialMode = false;
    private int tutorialPatternIndex;
    private DifficultyLevel currentDifficultyLevel = DifficultyLevel.EASY;

    /// <summary>
    /// One buffer reused for every call: callers get the same array, whose contents the next call
    /// overwrites.
    /// </summary>
    IceCubeType[] nextRow = new IceCubeType[BoardPattern.column];

    bool randomPattern = true;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        randomPattern = patternSetting.randomPattern;
        patterns = patternSetting.patterns;
        // With no patterns Start returns early and the level lists stay null.
        if (patterns.Count == 0)
            return;

        patternMaxRow = BoardPattern.row;
        // Highest cell index read; rows are taken from the end of cubeTypes backwards.
        patternMaxCount = 29;

        tutorialPatterns = new List<BoardPattern>();
        easyPatterns = new List<BoardPattern>();
        mediumPatterns = new List<BoardPattern>();
        hardPatterns = new List<BoardPattern>();
        for (int i = 0; i < patterns.Count; i++)
        {
            switch (patterns[i].level)
            {
                case DifficultyLevel.TUTORIAL:
                    tutorialPatterns.Add(patterns[i]);
                    break;
                case DifficultyLevel.EASY:
                    easyPatterns.Add(patterns[i]);
                    break;
                case DifficultyLevel.MEDIUM:
                    mediumPatterns.Add(patterns[i]);
                    break;
                case DifficultyLevel.HARD:
                    hardPatterns.Add(patterns[i]);
                    break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IceCubeType[] GetNextRowPattern(bool isPositioningCube)
    {
        if (isPositioningCube)
        {
            // currentPattern stays set to the positioning pattern, so later ordinary calls keep
            // reading it until it rolls over.
            currentPattern = positionPattern;
        }
        else if (isTutorialMode)
        {
            currentPattern = tutorialPatterns[tutorialPatternIndex];
        }
        else if (currentPattern == null)
        {
            // The first call after Reset starts from the first tutorial-level pattern.
            currentPattern = tutorialPatterns[0];
        }
        // For row r the cells are 29-(3r+2), 29-(3r+1) and 29-3r: row 0 reads 27, 28, 29 and row 1
        // reads 24, 25, 26, so the last cells in the array form the first row.
        nextRow[0] = currentPattern.cubeTypes[patternMaxCount - (currentRow * 3 + 2)];
        nextRow[1] = currentPattern.cubeTypes[patternMaxCount - (currentRow * 3 + 1)];
        nextRow[2] = currentPattern.cubeTypes[patternMaxCount - (currentRow * 3)];

        currentRow++;

        // After the last row the pattern wraps. Outside tutorial a new pattern is chosen; in
        // tutorial the index only advances once it is above 0, so pattern 0 repeats until
        // TutorialPatternIndex is set from outside.
        if (currentRow > patternMaxRow - 1)
        {
            currentRow = 0;
            if (!isTutorialMode)
                SetNextPattern();
            else if (tutorialPatternIndex > 0)
                tutorialPatternIndex++;
        }

        return nextRow;
    }

    public float GetCurrentSpawnItemChance()
    {
        // Tutorial rows always spawn an item.
        if (isTutorialMode)
            return 1.0f;

        if (currentPattern == null)
            currentPattern = tutorialPatterns[0];
        return currentPattern.spawnItemChance;
    }

    public void Reset()
    {
        currentPattern = null;
        currentRow = 0;
    }

    void SetNextPattern()
    {
        // Difficulty is re-evaluated only at pattern boundaries.
        currentDifficultyLevel = DifficultyController.Instance.UpdatePatternDifficulty(GameController.Instance.totalGamePlayingTime);
        Utility.DebugLog("currentDifficultyLevel: " + currentDifficultyLevel);
        if (randomPattern)
        {
            switch (currentDifficultyLevel)
            {
                case DifficultyLevel.EASY:
                    currenpatterns = easyPatterns;
                    break;
                case DifficultyLevel.MEDIUM:
                    // An empty level falls back to an easier one; hard tries medium, then easy.
                    if (mediumPatterns.Count > 0)
                        currenpatterns = mediumPatterns;
                    else
                        currenpatterns = easyPatterns;
                    break;
                case DifficultyLevel.HARD:
                    if(hardPatterns.Count > 0)
                        currenpatterns = hardPatterns;
                    else if (mediumPatterns.Count > 0)
                        currenpatterns = mediumPatterns;
                    else
                        currenpatterns = easyPatterns;
                    break;
            }
            int randIndex = Random.Range(0, currenpatterns.Count);
            // Re-rolls so the same pattern is not picked twice in a row, unless the list holds
            // just one pattern.
            while (currenpatterns.Count > 1 && currentPattern == currenpatterns[randIndex])
            {
                randIndex = Random.Range(0, currenpatterns.Count);
            }
            currentPattern = currenpatterns[randIndex];
        }
        else
        {
            // In order mode every pattern, tutorial ones included, is used in list order, wrapping
            // with the modulo.
            currentPattern = patterns[curentPatterIndex];
            curentPatterIndex = (curentPatterIndex + 1) % patterns.Count;
        }
    }

    public int TutorialPatternIndex
    {
        get
        {
            return tutorialPatternIndex;
        }
        set
        {
            // Setting the index restarts at the first row of that tutorial pattern.
            currentRow = 0;
            tutorialPatternIndex = value;
        }
    }

    public bool IsTutorialMode
    {
        get
        {
            return isTutorialMode;
        }
        set
        {
            // Switching in either direction resets the tutorial index and the row counter.
            this.TutorialPatternIndex = 0;
            isTutorialMode = value;
            if (!isTutorialMode)
                currentPattern = patterns[1];
        }
    }
}
