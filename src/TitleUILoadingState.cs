/*
 * Loading state for the title screen. On entry it stops the title music and shows the loading
 * panel. After two seconds it asks the controller to play the intro. Exit hides the panel again.
 */
using UnityEngine;
using System.Collections;


public class TitleUILoadingState : IState
{
    private TitleUIController titleUIController;


    public TitleUILoadingState(TitleUIController titleUIController)
    {
        this.titleUIController = titleUIController;
    }


    public void Enter()
    {
        SoundController.Instance.StopSound("TitleMusic");


        titleUIController.loadingUI.panel.SetActive(true);

        // The state is not a MonoBehaviour, so the timed step runs as a coroutine on the
        // controller.
        titleUIController.StartCoroutine(Loading());
    }

    public void Execute()
    {
    }

    public void ExecuteLate()
    {
    }

    public void Exit()
    {
        titleUIController.loadingUI.panel.SetActive(false);
    }

    IEnumerator Loading()
    {
        yield return new WaitForSeconds(2);

        titleUIController.PlayIntro();
    }
}
