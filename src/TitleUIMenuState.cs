/*
 * Menu state for the title screen. On entry it shows the menu panel and the cap, platform and
 * bottle objects. It then restores the normal audio snapshot, fires the "menu" animation and
 * starts the title music. Finally it fills in the best score. Exit leaves everything as it is.
 */
using UnityEngine;


public class TitleUIMenuState : IState
{

    private TitleUIController titleUIController;

    public TitleUIMenuState(TitleUIController titleUIController)
    {
        this.titleUIController = titleUIController;
    }

    public void Enter()
    {
        titleUIController.menuUI.panel.SetActive(true);

        titleUIController.scene3DObjects.cokeCap.SetActive(true);
        titleUIController.scene3DObjects.platform.SetActive(true);
        titleUIController.scene3DObjects.cokeBottle.SetActive(true);

        SoundController.Instance.ApplyNormalSnapshot();

        titleUIController.scene3DObjects._animator.SetTrigger("menu");

        SoundController.Instance.PlaySound("TitleMusic");

        // A best score of about zero is treated as none, so the label is left empty instead of
        // showing "BEST: 0".
        if (Mathf.Approximately(DataPersistenceController.Instance.HighScore, 0))
        {
            titleUIController.menuUI.highScore.text = string.Empty;
        }
        else
        {
            titleUIController.menuUI.highScore.text = "BEST: " + DataPersistenceController.Instance.HighScoreString();
        }
    }

    public void Execute()
    {
    }

    public void ExecuteLate()
    {
    }

    public void Exit()
    {
        
    }
}
