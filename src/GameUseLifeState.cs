/*
 * Spends an extra life: it idles the cap, fills three rows of blank space, plays a sound and sets
 * the UI. A coroutine then shows feedback and resumes play. While the state is active, an app
 * resume calls PesssPause.
 */
using UnityEngine;
using System.Collections;

public class GameUseLifeState : IState
{
    /// <summary>
    /// The number of rows passed to FillBlankSpace.
    /// </summary>
    int NumRowFill = 3;
    Coroutine useExtraLifeCoroutine;

    public GameUseLifeState() {
    }

    public void Enter() {
        CokeCapController.Instance.Idle();

        CubeController.Instance.FillBlankSpace(NumRowFill, true);

        SoundController.Instance.PlaySound("ExtraLifeSFX");

        GameUIController.Instance.SetUseLiftUI();

        // The coroutine is kept so Exit can stop it.
        useExtraLifeCoroutine = GameController.Instance.StartCoroutine(UseExtraLifeSequence());

        GameController.appResumeEvent += OnResume;
    }

    public void Execute() {
    }

    public void ExecuteLate() {

    }

    public void Exit() {
        // Unsubscribing here keeps OnResume from firing in later states.
        GameController.appResumeEvent -= OnResume;
        GameController.Instance.StopCoroutine(useExtraLifeCoroutine);
    }


    IEnumerator UseExtraLifeSequence()
    {

        GameUIController.Instance.gamePlayUI.Feedback("Get to the checkpoint to\nearn a life", false, 0.8f);


        // Play resumes two seconds after Enter, unless Exit has stopped this sequence first.
        yield return new WaitForSeconds(2f);

        GameController.Instance.Play();
    }

    private void OnResume()
    {
        GameUIController.Instance.gamePlayUI.PesssPause();
    }


}
