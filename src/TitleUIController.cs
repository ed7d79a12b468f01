/*
 * Runs the title scene: Start hides every panel, then either plays the intro through the state
 * machine or, once SoundController reports ready, shows the menu. The static showIntro flag
 * survives scene loads, so other scenes decide whether the next visit shows the intro; it is
 * cleared as soon as the intro starts. The remaining methods are button handlers that load scenes,
 * toggle the tutorial panel and handle the Escape exit popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleUIController : MonoBehaviour
{
    public GameObject cokeCap;
    public LoadingUI loadingUI;
    public Scene3DObjects scene3DObjects;
    public MenuUI menuUI;
    public GameObject exitGamePopupPanel;
    public TutorialUI tutorialUI;
    public GameSetting gameSetting;
    public static TitleUIController Instance;
    /// <summary>
    /// Static, so its value survives scene loads; true means the next Start plays the intro once.
    /// </summary>
    public static bool showIntro = true;

    private StateMachine titleStateMachine = new StateMachine();

    [System.Serializable]
    public class LoadingUI
    {
        public GameObject panel;
        public Text loadingText;

        public void Hide()
        {
            panel.SetActive(false);
        }
    }
    [System.Serializable]
    public class Scene3DObjects
    {
        public Animator _animator;
        public GameObject cokeCap;
        public GameObject platform;        
        public GameObject cokeBottle;

        public void Hide()
        {
            cokeCap.SetActive(false);
            platform.SetActive(false);
            cokeBottle.SetActive(false);
        }
    }

    [System.Serializable]
    public class MenuUI
    {
        public GameObject panel;
        public Text highScore;
        public Text titleMessage;

        public void Hide()
        {
            panel.SetActive(false);
        }
    }

    [System.Serializable]
    public class TutorialUI
    {
        public GameObject panel;

        public void Hide()
        {
            panel.SetActive(false);
        }
    }

    private void Awake()
    {
        // Logging is switched on or off from the GameSetting asset before anything else runs.
        Utility.DebugLogOn = gameSetting.debugLog;
        Instance = this;
    }

    System.Collections.IEnumerator Start()
    {
        DisableAll();
        if (showIntro)
        {
            showIntro = false;
            titleStateMachine.ChangeState(new TitleUIIntroState(this));
        }else
        {            
            //Wait until the SoundController finished loading sounds setting file
            while (!SoundController.isReady) 
            {
                yield return null;
            }
            ShowMenu();
        }
    }

    private void Update()
    {
        titleStateMachine.ExecuteStateUpdate();
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ShowExitGamePopup();
        }
    }

    private void DisableAll()
    {
        // Both the top-level cokeCap and the one inside scene3DObjects are hidden.
        cokeCap.SetActive(false);
        loadingUI.Hide();
        scene3DObjects.Hide();
        menuUI.Hide();
        tutorialUI.Hide();
    }

    /// <summary>
    /// Static so it survives the load of the AR scene; only the overload of PressGotoARScene that
    /// takes a flag sets it.
    /// </summary>
    public static bool startGameFromHowToPlay = false;
    
    public void PlayIntro()
    {
        titleStateMachine.ChangeState(new TitleUIIntroState(this));
    }

    public void ShowMenu()
    {
        titleStateMachine.ChangeState(new TitleUIMenuState(this));
    }

    public void ShowExitGamePopup()
    {
        // Game time stops while the popup is open; PressExitNo sets it back to 1 rather than to
        // any earlier value.
        Time.timeScale = 0;
        exitGamePopupPanel.SetActive(true);
    }

    /// <summary>
    /// This overload leaves startGameFromHowToPlay unchanged, so it keeps whatever value it had
    /// before.
    /// </summary>
    public void PressGotoARScene()
    {
        SoundController.Instance.PlaySound("Click");
        SceneManager.LoadScene("AR");
        AnalyticsController.KEY_PRESS("Start Game");
    }

    public void PressGotoARScene(bool playtutorial)
    {
        startGameFromHowToPlay = playtutorial;
        SoundController.Instance.PlaySound("Click");
        SceneManager.LoadScene("AR");
        AnalyticsController.KEY_PRESS("Start Game");
    }

    public void PressGotoGameScene()
    {
        SoundController.Instance.PlaySound("Click");
        SceneManager.LoadScene("Game");
    }

    public void PressGotoMenu()
    {
        SoundController.Instance.PlaySound("Click");
        SceneManager.LoadScene("Menu");
    }

    public void PressBackToNative()
    {
        SoundController.Instance.PlaySound("Click");
        // Resets the intro flag, ends the session and stops sounds before the Menu load is
        // requested and the application quits through NativeBridge.
        showIntro = true;
        AnalyticsController.END_SESSION();
        SoundController.Instance.StopAllSounds();
        AnalyticsController.KEY_PRESS("ExitGame-Title");
        SceneManager.LoadScene("Menu");
        System.GC.Collect();
        NativeBridge.BackToNative();
    }

    public void PressTutorial()
    {
        SoundController.Instance.PlaySound("Click");
        AnalyticsController.KEY_PRESS("How To Play");
        tutorialUI.panel.SetActive(true);
    }

    public void PressBackToTitle()
    {
        SoundController.Instance.PlaySound("Click");
        tutorialUI.panel.SetActive(false);
    }
    
    public void PressExitYes()
    {
        Time.timeScale = 1;
        exitGamePopupPanel.SetActive(false);
        Application.Quit();
    }

    public void PressExitNo()
    {
        Time.timeScale = 1;
        exitGamePopupPanel.SetActive(false);
    }
}
