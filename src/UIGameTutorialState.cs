/*
 * Guided tutorial state. Enter shows the tutorial UI, takes one life, puts the pattern pooler in
 * tutorial mode and starts TutorialSequences on the controller. The sequence prompts right, left
 * and up swipes in turn, polling Swipe each frame until it sees the requested one. It then asks
 * for a checkpoint row, waits, leaves tutorial mode, resets score and checkpoint time, and
 * switches to the gameplay UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGameTutorialState : IState {
    private GameUIController gameUIController;
    private TutorialUI tutorialUI;
    private Animator _animator;
    private Coroutine tutorialCoroutine;
    public UIGameTutorialState(GameUIController gameUIController)
    {
        this.gameUIController = gameUIController;
    }

    public void Enter()
    {
        gameUIController.tutorialUI.SetActive(true);
        tutorialUI = gameUIController.tutorialUI.GetComponent<TutorialUI>();
        _animator = gameUIController.tutorialUI.GetComponent<Animator>();
        tutorialUI.description.text = string.Empty;
        // A life is spent on each entry into this state; the icons are refreshed straight after so
        // they match.
        GameController.Instance.remainingLife--;
        GameUIController.Instance.gamePlayUI.UpdateLiveIcons();
        PatternPooler.Instance.IsTutorialMode = true;
        
        // Started on the controller because this state is not a MonoBehaviour; the handle lets
        // Exit stop it midway.
        tutorialCoroutine = gameUIController.StartCoroutine(TutorialSequences());
        gameUIController.screenName = "GAME TUTORIAL";
    }

    public void Execute()
    {
    }

    public void ExecuteLate()
    {
    }

    public void Exit()
    {
        gameUIController.tutorialUI.SetActive(false);
        if (tutorialCoroutine != null)
        {
            gameUIController.StopCoroutine(tutorialCoroutine);
            tutorialCoroutine = null;
        }
    }
    
    IEnumerator TutorialSequences()
    {
        yield return new WaitForSeconds(0.5f);
        tutorialUI.description.text = "SWIPE RIGHT";
        _animator.SetTrigger("right");
        // No timeout: the sequence stays at this prompt until Swipe reports a right swipe.
        while(!Swipe.Instance.SwipeRight) {
            yield return null;
        }
        tutorialUI.description.text = string.Empty;
        _animator.SetTrigger("complete");
        gameUIController.gamePlayUI.Feedback("GOOD!", true, 1.0f);
        
        yield return new WaitForSeconds(2.0f);
        tutorialUI.description.text = "SWIPE LEFT";
        _animator.SetTrigger("left");
        while(!Swipe.Instance.SwipeLeft) {
            yield return null;
        }
        tutorialUI.description.text = string.Empty;
        _animator.SetTrigger("complete");
        gameUIController.gamePlayUI.Feedback("NICE!", true, 1.0f);
       
        yield return new WaitForSeconds(2.0f);
        tutorialUI.description.text = "SWIPE UP TO JUMP";
        _animator.SetTrigger("jump");
        while(!Swipe.Instance.SwipeUp) {
            yield return null;
        }
        tutorialUI.description.text = string.Empty;
        _animator.SetTrigger("complete");
        // The finger icon is hidden after the last prompt and is not shown again here.
        tutorialUI.fingerIcon.gameObject.SetActive(false);
        gameUIController.gamePlayUI.Feedback("NICE\nJUMP", true, 1.0f);
        yield return new WaitForSeconds(1.0f);
        EndOfLine.Instance.spawnCheckPointRow = true;

        // These two waits add up to 5 seconds after the checkpoint row is requested.
        yield return new WaitForSeconds(4.5f);
        yield return new WaitForSeconds(0.5f);
        // Time, score and tutorial mode are reset before the gameplay UI takes over, so nothing
        // from the tutorial carries into play.
        GameController.Instance.currentCheckPointElapsedTime = 0;
        PatternPooler.Instance.IsTutorialMode = false;
        GameController.Instance.currentScore = 0;
        gameUIController.SetGamePlayUI();
    }
}
