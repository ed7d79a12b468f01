/*
 * Drives the in-game UI through a state machine: each Set…UI call hands a fresh state object to
 * the machine, and Update ticks the active state every frame. Alongside the states it owns two
 * error popups guarded by one shared flag, an Escape-triggered exit popup that freezes time, and
 * the fade-to-black transition used when leaving the scene. Other scripts reach it through the
 * static Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameUIController : MonoBehaviour
{
    public GameObject findSurfaceUI;
    public GameObject tapToPositionUI;
    public ScaleRotateUI scaleRotateUI;
    public GamePlayUI gamePlayUI;
    public GameObject noPlaneWarningPopupUI;
    public GameObject errorPopupUI;
    public GameObject tutorialUI;
    public GameObject exitGamePopupPanel;
    public Image transitionMask;

    /// <summary>
    /// Assigned in Awake, so other objects can use it from their own Start onward; a later
    /// controller overwrites it.
    /// </summary>
    public static GameUIController Instance;

    private StateMachine gameUIStateMachine = new StateMachine();
    /// <summary>
    /// Shared by both error popups: once either is showing, later error calls are ignored until
    /// Reset or HideARSettingErrorPopup clears it.
    /// </summary>
    private bool hasError = false;
    /// <summary>
    /// Time scale saved when the exit popup opens, restored by PressExitNo.
    /// </summary>
    private float previousTimeScale;

    [HideInInspector]
    public int countdown;
    [HideInInspector]
    public string screenName;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Reset();
    }

    public void Reset()
    {
        hasError = false;
        // In AR mode the mask is left as it is; only outside AR mode is it hidden here.
        if (!GameController.Instance.ARModeOn)
        {
            transitionMask.gameObject.SetActive(false);
        }
        gamePlayUI.gameObject.SetActive(false);
        findSurfaceUI.SetActive(false);
        tapToPositionUI.SetActive(false);
        scaleRotateUI.gameObject.SetActive(false);
        tutorialUI.gameObject.SetActive(false);
    }

    public void Update()
    {
        gameUIStateMachine.ExecuteStateUpdate();
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            ShowExitGamePopup();
        }
    }

    public void SetGameReadyUI()
    {
        // Every transition allocates a new state instance, so no state data survives re-entering a
        // state.
        gameUIStateMachine.ChangeState(new UIGameReadyState(this));
    }

    public void SetGameEndUI()
    {
        gameUIStateMachine.ChangeState(new UIGameEndState(this));
    }

    public void SetFindSurfaceUI(bool doFadeOut)
    {
        gameUIStateMachine.ChangeState(new UIGameFindSurfaceState(this, doFadeOut));
    }

    public void SetGameOverUI()
    {
        gameUIStateMachine.ChangeState(new UIGameOverState(this));
    }

    public void SetGamePauseUI()
    {
        gameUIStateMachine.ChangeState(new UIGamePauseState(this));
    }

    public void SetGamePlayUI()
    {
        gameUIStateMachine.ChangeState(new UIGamePlayState(this));
    }

    public void SetGameTutotrialUI()
    {
        gameUIStateMachine.ChangeState(new UIGameTutorialState(this));
    }

    public void SetScaleRotateUI()
    {
        gameUIStateMachine.ChangeState(new UIGameScaleRotateState(this));
    }

    public void SetTapPositionUI()
    {
        gameUIStateMachine.ChangeState(new UIGameTapPositionState(this));
    }

    public void SetUseLiftUI()
    {
        gameUIStateMachine.ChangeState(new UIGameUseLiftState(this));
    }

    public void ShowErrorPopup()
    {
        if (!hasError)
        {
            hasError = true;
            errorPopupUI.SetActive(true);
        }
    }

    [System.Serializable]
    public class ARSettingErrorPopup
    {
        public GameObject panel;
        public Text titleText;
        public Text messageText;

        public void ShowPopup(string title, string message)
        {
            panel.SetActive(true);
            titleText.text = title;
            messageText.text = message;
        }

        public void HidePopup()
        {
            panel.SetActive(false);
        }
    }

    public ARSettingErrorPopup arSettingErrorPopup;
    public void ShowARSettingErrorPopup(string title, string message)
    {
        if (!hasError)
        {
            hasError = true;
            arSettingErrorPopup.ShowPopup(title, message);
        }
    }

    public void HideARSettingErrorPopup()
    {
        hasError = false;
        arSettingErrorPopup.HidePopup();
    }

    public void ShowExitGamePopup()
    {
        // Only the first press records the scale; pressing Escape again while the popup is open
        // would otherwise save 0, and PressExitNo could not unfreeze the game.
        if (!exitGamePopupPanel.activeSelf)
            previousTimeScale = Time.timeScale;
        Time.timeScale = 0;
        exitGamePopupPanel.SetActive(true);
    }

    public void PressExitYes()
    {
        Time.timeScale = 1;
        exitGamePopupPanel.SetActive(false);
        Application.Quit();
    }

    public void PressExitNo()
    {
        Time.timeScale = previousTimeScale;
        exitGamePopupPanel.SetActive(false);
    }

    public void PressScanAgain()
    {
        SoundController.Instance.PlaySound("Click");
        StopARAndLoadScene("AR", string.Empty, () =>
        {
			System.GC.Collect();
		});
    }

    public void PressExitGame()
    {
        SoundController.Instance.PlaySound("Click");
        AnalyticsController.KEY_PRESS("ExitGame-" + screenName);
        // On the summary screen the run is complete, so its final counts are sent; from any other
        // screen the same counts go out as abandoned values along with remaining lives, and all
        // sounds are stopped.
        if (screenName == "Game Summary")
        {
            AnalyticsController.BUBBLE_COUNT(GameController.Instance.collectedBubbleCount);
            AnalyticsController.CHERRY_COUNT(GameController.Instance.collectedOrangeCount);
            AnalyticsController.FLAG_COUNT(GameController.Instance.passedCheckpointCount);
            AnalyticsController.SCORE((int)GameController.Instance.currentScore);
        }
        else
        {
            SoundController.Instance.StopAllSounds();
            AnalyticsController.ABANDON_BUBBLE(GameController.Instance.collectedBubbleCount);
            AnalyticsController.ABANDON_CHERRY(GameController.Instance.collectedOrangeCount);
            AnalyticsController.ABANDON_FLAG(GameController.Instance.passedCheckpointCount);
            AnalyticsController.ABANDON_SCORE((int)GameController.Instance.currentScore);
            AnalyticsController.ABANDON_REMAING_LIFES((int)GameController.Instance.remainingLife);
        }
        AnalyticsController.END_SESSION();
        // Makes the title scene play its intro again the next time it loads.
        TitleUIController.showIntro = true;
        StopARAndLoadScene("Menu", string.Empty, () =>
        {
            System.GC.Collect();
            // Runs after the Menu load is requested and quits the application through
            // NativeBridge.
            NativeBridge.BackToNative();
        });
    }

    public void PressBackToTitle()
    {
        SoundController.Instance.PlaySound("Click");
        // This path neither stops AR nor fades; the title scene will go straight to its menu.
        TitleUIController.showIntro = false;
        SceneManager.LoadScene("Menu");
    }

    public void PressTryAgain()
    {
        SoundController.Instance.PlaySound("Click");
        SoundController.Instance.PlaySound("TitleMusic");
        StopARAndLoadScene("AR", string.Empty, () =>
        {
			System.GC.Collect();
		});
    }

    public void StopARAndLoadScene(string sceneName, string nextSound, System.Action onComplete = null)
    {
        StartCoroutine(Co_StopARAndLoadScene(sceneName, nextSound, onComplete));
    }

    IEnumerator Co_StopARAndLoadScene(string sceneName, string nextSound, System.Action onComplete)
    {
        // AR is stopped before the fade begins.
        if (GameController.Instance.ARModeOn)
            ARPlaneChooser.Instance.StopAR();

        GameController.Instance.GamePuase(false);
        transitionMask.gameObject.SetActive(true);
        Color c = transitionMask.color;
        c.a = 0f;
        transitionMask.color = c;
        // Alpha rises by twice the frame time, so the fade lasts about half a second; at 60 fps
        // each frame adds about 0.033. The loop exits once alpha passes 1, and it is then clamped
        // to exactly 1.
        while (c.a <= 1)
        {
            c.a += Time.deltaTime * 2;
            transitionMask.color = c;
            yield return null;
        }
        c.a = 1f;
        transitionMask.color = c;

        // An empty string means no sound, which is what every caller in this class passes.
        if (nextSound != string.Empty)
        {
            SoundController.Instance.PlaySound(nextSound);
        }
        // The resume handler is cleared before the scene changes.
        GameController.appResumeEvent = null;
        SceneManager.LoadScene(sceneName);

        // onComplete runs in the same frame, right after LoadScene is requested.
        if(onComplete != null)
            onComplete();
    }

    public IEnumerator FadeOutScene()
    {
        transitionMask.gameObject.SetActive(true);
        Color c = transitionMask.color;
        c.a = 1f;
        transitionMask.color = c;
        // Mirror of the fade-in: alpha drops by twice the frame time until it falls below 0.
        while (c.a >= 0)
        {
            c.a -= Time.deltaTime * 2;
            transitionMask.color = c;
            yield return null;
        }
        // Alpha is set back to 1 while the mask is hidden, so the next time it is shown it starts
        // opaque.
        c.a = 1f;
        transitionMask.color = c;
        transitionMask.gameObject.SetActive(false);
    }
}
