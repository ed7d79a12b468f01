/*
 * Intro state for the title screen. On entry it shows the cap, platform and bottle objects and
 * fires the "intro" animation. It then has the controller show the menu after nine seconds.
 * Leaving the state hides only the bottle.
 */
using UnityEngine;


public class TitleUIIntroState : IState
{
    private TitleUIController titleUIController;

    public TitleUIIntroState(TitleUIController titleUIController)
    {
        this.titleUIController = titleUIController;
    }

    public void Enter()
    {
        titleUIController.scene3DObjects.cokeCap.SetActive(true);
        titleUIController.scene3DObjects.platform.SetActive(true);
        titleUIController.scene3DObjects.cokeBottle.SetActive(true);

        titleUIController.scene3DObjects._animator.SetTrigger("intro");
        // Invoke looks up "ShowMenu" by name on the controller, not on this state, so the menu
        // appears nine seconds after the trigger.
        titleUIController.Invoke("ShowMenu", 9);
    }

    public void Execute()
    {
    }

    public void ExecuteLate()
    {
    }

    public void Exit()
    {
        titleUIController.scene3DObjects.cokeBottle.SetActive(false);
    }

    void ShowMenu()
    {
        titleUIController.ShowMenu();
    }
}
