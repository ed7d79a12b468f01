/*
 * Game-over summary state. Enter hides gameplay widgets, shows the panel with its details hidden,
 * saves a beaten high score, sends an analytics summary and starts DisplaySequence. After 3.5
 * seconds that coroutine reveals the details, counts the score up over about one second, then sets
 * startRollingup. From then on Execute counts the three collectables up each frame, each capped at
 * its total. Exit restores the gameplay widgets and stops the coroutine if it is still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGameOverState : IState
{
    private GameUIController gameUIController;
    private GamePlayUI.GameOver gameOverPannel;
    private bool startRollingup = false;
    private float orangeCount = 0;
    private float bubbleCount = 0;
    private float flagCount = 0;
    private float scoreRollingUpCount = 0;
    private float rollingupSpeed = 0;
    private float count;
    private Coroutine displayCoroutine;
    public UIGameOverState(GameUIController gameUIController)
    {
        this.gameUIController = gameUIController;
    }

    public void Enter()
    {
        SoundController.Instance.StopSound("InGameMusic");
        gameUIController.gamePlayUI.pauseButton.SetActive(false);
        gameUIController.gamePlayUI.highScoreText.gameObject.SetActive(false);
        gameUIController.gamePlayUI.scoreText.gameObject.SetActive(false);
        gameOverPannel = gameUIController.gamePlayUI.gameOver;
        gameUIController.gamePlayUI.UpdateLiveIcons();
        gameOverPannel.pannel.SetActive(true);
        gameOverPannel.whiteMaskBG.SetActive(true);
        gameOverPannel.scoreLabel.gameObject.SetActive(false);
        gameOverPannel.scoreText.gameObject.SetActive(false);
        gameOverPannel.achievementLabel.SetActive(false);
        gameOverPannel.orangeCircle.SetActive(false);
        gameOverPannel.bubbleCircle.SetActive(false);
        gameOverPannel.checkPointCircle.SetActive(false);
        gameOverPannel.collectedOrangeValue.gameObject.SetActive(false);
        gameOverPannel.collectedBubbleValue.gameObject.SetActive(false);
        gameOverPannel.collectedCheckpointValue.gameObject.SetActive(false);
        gameOverPannel.playAgainButton.SetActive(false);
        gameOverPannel.exitButton.SetActive(false);

        // The comparison is strict, so a score equal to the stored best is not a new high score.
        bool newHighScore = DataPersistenceController.Instance.HighScore < GameController.Instance.currentScore;
        if (newHighScore)
        {
            DataPersistenceController.Instance.HighScore = GameController.Instance.currentScore;
        }

        // All values start at zero so nothing from an earlier round shows before DisplaySequence
        // counts them up.
        gameOverPannel.scoreText.text = "0";
        gameOverPannel.scoreLabel.text = newHighScore == true ? "NEW HIGH SCORE" : "SCORE";
        gameOverPannel.collectedOrangeValue.text = "0x";
        gameOverPannel.collectedBubbleValue.text = "0x";
        gameOverPannel.collectedCheckpointValue.text = "0x";

        // This state is not a MonoBehaviour, so the coroutine runs on the controller; the handle
        // lets Exit stop it.
        displayCoroutine = gameUIController.StartCoroutine(DisplaySequence());
        gameUIController.screenName = "Game Summary";
        // Execute does nothing until DisplaySequence sets this flag again.
        startRollingup = false;
        SoundController.Instance.ApplyNormalSnapshot();
        SoundController.Instance.PlaySound("TitleMusic");
        //send analytic out about summary.
        string summary = string.Format("Game Over-Score:{0}-Bubbles:{1}-Cherries:{2}-Checkpoints:{3}-Lives Lost:{4}",
                                        (int)GameController.Instance.currentScore,
                                        GameController.Instance.collectedBubbleCount,
                                        GameController.Instance.collectedOrangeCount,
                                        GameController.Instance.passedCheckpointCount,
                                        GameController.Instance.livesLostCount);
        // The summary truncates the score to int and reports collectedOrangeCount under the
        // Cherries label.
        AnalyticsController.GameAction(summary);
    }

    /// <summary>
    /// count keeps accumulating, so the step added each frame grows. With maxCount 30 the speed is
    /// 10 per second: count reaches 1 after 0.1 s and 2 after 0.2 s, so each frame adds 1 and then
    /// 2 to every counter. Each counter is clamped at its own total.
    /// </summary>
    public void Execute()
    {
        if (startRollingup)
        {
            count += Time.deltaTime * rollingupSpeed;
            orangeCount += (int)count;
            bubbleCount += (int)count;
            flagCount += (int)count;

            if (orangeCount > GameController.Instance.collectedOrangeCount)
            {
                orangeCount = GameController.Instance.collectedOrangeCount;
            }

            if (bubbleCount > GameController.Instance.collectedBubbleCount)
            {
                bubbleCount = GameController.Instance.collectedBubbleCount;
            }

            if (flagCount > GameController.Instance.passedCheckpointCount)
            {
                flagCount = GameController.Instance.passedCheckpointCount;
            }

            gameOverPannel.collectedOrangeValue.text = orangeCount.ToString() + "x";
            gameOverPannel.collectedBubbleValue.text = bubbleCount.ToString() + "x";
            gameOverPannel.collectedCheckpointValue.text = flagCount.ToString() + "x";
        }

    }

    public void ExecuteLate()
    {

    }

    /// <summary>
    /// startRollingup is not cleared here; Enter resets it on the next entry.
    /// </summary>
    public void Exit()
    {
        gameUIController.gamePlayUI.pauseButton.SetActive(true);
        gameUIController.gamePlayUI.highScoreText.gameObject.SetActive(true);
        gameUIController.gamePlayUI.scoreText.gameObject.SetActive(true);
        gameOverPannel.pannel.SetActive(false);
        gameOverPannel.whiteMaskBG.SetActive(false);
        if (displayCoroutine != null)
        {
            gameUIController.StopCoroutine(displayCoroutine);
            displayCoroutine = null;
        }
    }

    /// <summary>
    /// Runs on the controller after Enter; the display code depends on the timing of each step.
    /// </summary>
    IEnumerator DisplaySequence()
    {
        yield return new WaitForSeconds(3.5f);
        gameOverPannel.scoreLabel.gameObject.SetActive(true);
        gameOverPannel.scoreText.gameObject.SetActive(true);
        gameOverPannel.achievementLabel.SetActive(true);
        gameOverPannel.orangeCircle.SetActive(true);
        gameOverPannel.bubbleCircle.SetActive(true);
        gameOverPannel.checkPointCircle.SetActive(true);
        gameOverPannel.collectedOrangeValue.gameObject.SetActive(true);
        gameOverPannel.collectedBubbleValue.gameObject.SetActive(true);
        gameOverPannel.collectedCheckpointValue.gameObject.SetActive(true);
        gameOverPannel.playAgainButton.SetActive(true);
        gameOverPannel.exitButton.SetActive(true);


        orangeCount = 0;
        bubbleCount = 0;
        flagCount = 0;
        startRollingup = false;
        // The speed equals the score, so the count-up below always takes about one second whatever
        // the score is.
        rollingupSpeed = GameController.Instance.currentScore;
        scoreRollingUpCount = 0;
        // A score of 0 skips the loop and goes straight to the final text.
        while (scoreRollingUpCount < (int)GameController.Instance.currentScore)
        {
            scoreRollingUpCount += Time.deltaTime * rollingupSpeed;
            gameOverPannel.scoreText.text = ((int)scoreRollingUpCount).ToString("N0");
            yield return null;
        }
        // The last frame can overshoot or truncate, so the exact score is written at the end.
        gameOverPannel.scoreText.text = ((int)GameController.Instance.currentScore).ToString("N0");

        yield return new WaitForSeconds(0.3f);
        // A speed of zero holds count still during the short pause before collectables start
        // counting.
        rollingupSpeed = 0;
        startRollingup = true;

        // maxCount is the largest of the three totals, so the counters are paced by the biggest
        // one.
        int maxCount = GameController.Instance.collectedOrangeCount;
        if (maxCount < GameController.Instance.collectedBubbleCount)
        {
            maxCount = GameController.Instance.collectedBubbleCount;
        }

        if (maxCount < GameController.Instance.passedCheckpointCount)
        {
            maxCount = GameController.Instance.passedCheckpointCount;
        }
        yield return new WaitForSeconds(0.3f);
        // Dividing by 3 makes count climb through maxCount in about three seconds.
        rollingupSpeed = maxCount / 3.0f;
        // count restarts at zero so Execute's accumulation begins fresh at the new speed.
        count = 0;
    }
}
