/*
 * Surface-search state for AR play. On entry it records the start time, shows the find-surface UI
 * and can fade the scene out. Each Execute checks whether 30 seconds have passed with no placement
 * parent found. If so, it shows a warning popup once and logs a "Scan Error" action. Exit hides
 * the find-surface UI.
 */
using UnityEngine;
using System.Timers;


public class UIGameFindSurfaceState : IState 
{
    private GameUIController gameUIController;

    private float startTime;
    private bool doFadeOut;
    private float maxFindSurfaceTime = 30;

    /// <summary>
    /// The warning popup is hidden when the state is built, not on Enter. Re-entering the same
    /// instance therefore leaves an earlier popup showing.
    /// </summary>
    public UIGameFindSurfaceState(GameUIController gameUIController, bool doFadeOut)
    {
        this.gameUIController = gameUIController;
        this.doFadeOut = doFadeOut;

        //hide no plane warning panel
        gameUIController.noPlaneWarningPopupUI.SetActive(false);
    }



    public void Enter()
    {
        startTime = Time.time;

        gameUIController.findSurfaceUI.SetActive(true);

        gameUIController.screenName = "SURFACE DETECTION";

        if(doFadeOut)
        {
            gameUIController.StartCoroutine(gameUIController.FadeOutScene());
        }

    }


    public void Execute()
    {
        // The popup shows only once: activeSelf stops it from firing again each frame. For
        // example, entering at t=10 with no parent found shows it at the first frame after t=40.
        float inFinSurfaceTime = Time.time - startTime;
        // 30s 未找到面板情况， 弹出错误提示，未在面板，未打开弹出提示
        if (inFinSurfaceTime > maxFindSurfaceTime && CubeController.Instance.GetParentObject() == null && !gameUIController.noPlaneWarningPopupUI.activeSelf)
        {
            // 弹出提示
            GameUIController.Instance.screenName = "Scan Error";
            gameUIController.noPlaneWarningPopupUI.SetActive(true);

            //analytic
            AnalyticsController.GameAction("Scan Error");
        }


    }

    public void ExecuteLate()
    {
    }

    public void Exit()
    {
        gameUIController.findSurfaceUI.SetActive(false);
    }
}
