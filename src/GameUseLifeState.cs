using UnityEngine;
using System.Collections;

public class GameUseLifeState : IState
{
    int NumRowFill = 3;

    public GameUseLifeState() {
    }

    public void Enter() {
        CokeCapController.Instance.Idle();

        CubeController.Instance.FillBlankSpace(NumRowFill, true);

        SoundController.Instance.PlaySound("ExtraLifeSFX");

        GameUIController.Instance.SetUseLiftUI();

        GameController.Instance.StartCoroutine(UseExtraLifeSequence());

        // The handler is removed in Exit so that repeated entries don't stack up subscriptions.
        GameController.appResumeEvent += OnResume;
    }

    public void Execute() {
    }

    public void ExecuteLate() {

    }

    public void Exit() {
        GameController.appResumeEvent -= OnResume;
    }


    IEnumerator UseExtraLifeSequence()
    {

        GameUIController.Instance.gamePlayUI.Feedback("Get to the checkpoint to\nearn a life", false, 0.8f);


        // Play resumes two seconds after Enter, whether or not the state has already been left by
        // then.
        yield return new WaitForSeconds(2f);

        GameController.Instance.Play();
    }

    private void OnResume()
    {
        GameUIController.Instance.gamePlayUI.PesssPause();
    }


}
