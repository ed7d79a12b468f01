/*
 * Drives the in-game HUD and its pause and game-over panels, reading score, lives and pause state
 * from GameController and sound flags from DataPersistenceController. Buttons wired in the scene
 * call the Press and On methods. Each one plays a click and logs a key press through
 * AnalyticsController, then changes game or sound state and refreshes the matching text. Reset
 * runs on Start: it hides both panels, then redraws score, lives and best score. Pause and resume
 * set GameUIController.screenName, which PressBackNative later puts into its analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayUI : MonoBehaviour
{
    public Text countDownText;
    public Text highScoreText;
    public Text scoreText;
    public Text feedbackText;

    public GameObject[] liveIcons;

    //pause button, disabled in the beginning
    public GameObject pauseButton; 
    public PauseUI pauseUI;
    public GameOver gameOver;

    //pause ui class
    [System.Serializable]
    public class PauseUI
    {
        public GameObject pannel;
        public Text soundButtonText;

        public void UpdateSoundButtonText()
        {
            // The label names the action a press would take: while muted it reads "SOUND ON",
            // because PressSound flips the stored mute flag.
            bool mute = DataPersistenceController.Instance.IsMasterVolMute;

            if(mute)
            {
                soundButtonText.text = "SOUND ON";
            }
            else
            {
                soundButtonText.text = "SOUND OFF";
            }
        }
    }

    //game over ui class
    [System.Serializable]
    public class GameOver
    {
        public GameObject pannel;
        public GameObject whiteMaskBG;

        /// <summary>
        /// section 1, score
        /// </summary>
        public Text scoreText;
        public Text scoreLabel;


        /// <summary>
        /// section 2, boosters
        /// </summary>
        public GameObject achievementLabel;

        public GameObject orangeCircle;
        public GameObject bubbleCircle;
        public GameObject checkPointCircle;

        public Text collectedOrangeValue;
        public Text collectedBubbleValue;
        public Text collectedCheckpointValue;

        /// <summary>
        /// section 3, 选项
        /// </summary>
        public GameObject playAgainButton;
        public GameObject exitButton;
    }
	// Use this for initialization
	void Start ()
    {
        Reset();

	}
	
	// Update is called once per frame
	public void Update ()
    {
		
	}

    public void UpdateLiveIcons()
    {
        // An icon is lit when its index is below remainingLife. With 3 icons and 2 lives left,
        // icons 0 and 1 show and icon 2 hides. If lives exceed the icon count, every icon shows.
        for(int i=0; i < liveIcons.Length; i++)
        {
            if(i < GameController.Instance.remainingLife)
            {
                liveIcons[i].SetActive(true);
            }
            else
            {
                liveIcons[i].SetActive(false);
            }
        }

    }

    public void UpdateScore()
    {
        // The cast drops the fraction, and "N0" adds group separators for the current culture. For
        // example, 12345.7 becomes 12345 and shows as "12,345".
        int score = (int)GameController.Instance.currentScore;
        scoreText.text = score.ToString("N0");
    }

    //reset game play ui
    public void Reset()
    {
        // Both panels start hidden, so a restart that calls Reset clears any pause or game-over
        // screen left over from the last run.
        gameOver.pannel.SetActive(false);
        pauseUI.pannel.SetActive(false);

        //update UI
        feedbackText.gameObject.SetActive(false);
        UpdateScore();
        UpdateLiveIcons();

        //high score
        if (Mathf.Approximately(DataPersistenceController.Instance.HighScore, 0))
        {
            highScoreText.text = string.Empty;
        }
        else
        {
            highScoreText.text = "BEST: " + DataPersistenceController.Instance.HighScoreString();
        }
    }

    /// <summary>
    /// speed scales the Animator's playback of the "show" trigger. Without an Animator, the text is
    /// only switched on and stays visible.
    /// </summary>
    public void Feedback(string feedback, bool playsound, float speed = 1.0f)
    {
        if(playsound)
        {
            SoundController.Instance.PlaySound("AlertSFX");
        }
        feedbackText.text = feedback;

        feedbackText.gameObject.SetActive(true);

        // attemp to get the animator
        Animator animator = feedbackText.gameObject.GetComponent<Animator>();
        if(animator != null)
        {
            animator.speed = speed;
            animator.SetTrigger("show");
        }

    }

    /// <summary>
    /// reset plane game
    /// </summary>
    public void PressResetAR()
    {
        //立即停止所有声音
        SoundController.Instance.StopAllSounds();
        SoundController.Instance.PlaySound("Click");

        //analytic
        AnalyticsController.START_GAME();
        AnalyticsController.KEY_PRESS("Reset Path");

        //if under AR, reload AR Scene, else reload game scene
        if (GameController.Instance.ARModeOn)
        {
            // In AR mode the AR scene reloads. Otherwise the pause is cleared first, then the Game
            // scene loads, so the reload does not begin in a paused state.
            GameUIController.Instance.StopARAndLoadScene("AR", "TitleMusic", null);
        }
        else
        {
            GameController.Instance.GamePuase(false);
            GameUIController.Instance.StopARAndLoadScene("Game", "TitleMusic", null);
        }
    }

    public void PressRestartGame()
    {
        //立即停止所有声音
        SoundController.Instance.StopAllSounds();

        //analytic
        AnalyticsController.START_GAME();
        AnalyticsController.KEY_PRESS("Play Again");

        SoundController.Instance.PlaySound("Click");
        // Unpause comes before RestartGame, so the restart runs with play unpaused.
        GameController.Instance.GamePuase(false);

        GameController.Instance.RestartGame();
    }

    public void PressResume()
    {
        // screenName records the current screen for the back-button analytics key.
        GameUIController.Instance.screenName = "GAME PLAY";

        SoundController.Instance.PlaySound("Click");
        //Analytic
        AnalyticsController.KEY_PRESS("Resume");

        GameController.Instance.GamePuase(false);
        pauseUI.pannel.SetActive(false);
        SoundController.Instance.Pause(false);
    }

    public void PesssPause()
    {
        GameUIController.Instance.screenName = "Pause";

        SoundController.Instance.PlaySound("Click");
        // Pausing freezes game state, shows the panel, syncs the sound label and pauses audio, in
        // that order.
        GameController.Instance.GamePuase(true);
        pauseUI.pannel.SetActive(true);
        pauseUI.UpdateSoundButtonText();
        SoundController.Instance.Pause(true);
    }

    public void PressSound()
    {
        SoundController.Instance.PlaySound("Click");
        // The new mute value is the inverse of the stored one. It is applied to the mixer and
        // saved before UpdateSoundButtonText reads the saved flag, so the label matches the new
        // state.
        bool changeSoundMute = !DataPersistenceController.Instance.IsMasterVolMute;

        //analytic
        AnalyticsController.KEY_PRESS("SoundToggle " + (changeSoundMute ? "Off" : "On"));

        SoundController.Instance.MuteMaster( changeSoundMute);
        DataPersistenceController.Instance.IsMasterVolMute = changeSoundMute;
        pauseUI.UpdateSoundButtonText();
    }

    public void PressBackNative()
    {
        //click SFX
        SoundController.Instance.PlaySound("Click");

        //analytic
        AnalyticsController.KEY_PRESS("ExitGame-"+GameUIController.Instance.screenName);

        //quit game
        TitleUIController.showIntro = true;

        //analytic
        AnalyticsController.END_SESSION();

        //立即停止所有声音
        SoundController.Instance.StopAllSounds();

        // The Menu scene is requested with no music, and the callback passed along returns control
        // to the native host.
        GameUIController.Instance.StopARAndLoadScene("Menu", string.Empty, () => { NativeBridge.BackToNative(); });
    }

    public void OnSFXClick(CustomToggleButton toggleButton)
    {
        SoundController.Instance.PlaySound("Click");

        // A toggle that is On means sound plays, so the stored mute flag is its inverse. The mixer
        // is then set from that stored value.
        bool sfxOn = toggleButton.On;

        //store to data persistence
        DataPersistenceController.Instance.IsSFXVolMute = !sfxOn;
        SoundController.Instance.MuteSFX( DataPersistenceController.Instance.IsSFXVolMute );
    }


    public void OnMusicClick(CustomToggleButton toggleButton)
    {
        SoundController.Instance.PlaySound("Click");

        bool musicOn = toggleButton.On;

        //store to data persistence
        DataPersistenceController.Instance.IsMusicVolMute = !musicOn;
        // Music follows the same inverse rule as SFX: toggle On clears IsMusicVolMute.
        SoundController.Instance.MuteMusic(DataPersistenceController.Instance.IsMusicVolMute);
    }
}
