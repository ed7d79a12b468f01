/*
 * Runs a title screen that first waits for SoundController to become ready. It then starts the
 * title music, fills in the best score and shows a loading panel. A coroutine animates dots on the
 * panel for about 2.4 seconds, then hides it. Button handlers load the AR, Game or Menu scenes by
 * name, return to the native host, or swap the title panel for the tutorial panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleMenuUI : MonoBehaviour
{

    [System.Serializable]
    public class TitleUI
    {
        //ui panel
        public GameObject panel;

        //score
        public Text highScore;
        
        //loading panel
        public GameObject loadingPanel;
        public Text loadingText;

        //coke cap
        public GameObject cokeCap;
    }
    
    [System.Serializable]
    public class TutorialUI
    {
        //Tutorial scene
        public GameObject panel;

        //text
        public GameObject flagInfo;
        public GameObject cherryInfo;
        public GameObject bubbleInfo;
    }

    public TitleUI titleMenuUI;
    public TutorialUI tutorialUI;
    

    // Use this for initialization
    IEnumerator Start()
    {
        // Start waits one frame at a time until SoundController reports ready, so
        // SoundController.Instance is not used before it can play sound.
        while(!SoundController.isReady)
        {
            yield return null;
        }

        SoundController.Instance.ApplyNormalSnapshot();
        SoundController.Instance.PlaySound("TitleMusic");

        tutorialUI.panel.SetActive(false);

        titleMenuUI.highScore.text = "BEST: " + DataPersistenceController.Instance.HighScoreString();

        //show loading
        titleMenuUI.loadingPanel.SetActive(true);

        // The coroutine is started by its method name, so renaming DoLoadingAnimation needs this
        // string changed too.
        StartCoroutine("DoLoadingAnimation");

    }
    
    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// Loading Animation using Coroutine
    /// </summary>
    /// <returns></returns>
    IEnumerator DoLoadingAnimation()
    {
        // Trace with counter 6: "Loading." then "..", "...", "....". At counter 2 the text resets,
        // giving "Loading." and then "Loading..". The six 0.4 s waits total 2.4 s before the panel
        // hides.
        int counter = 6;

        titleMenuUI.loadingText.text = "Loading";

        while (counter > 0)
        {
            if(counter == 2)
            {
                titleMenuUI.loadingText.text = "Loading";
            }

            titleMenuUI.loadingText.text += ".";
            yield return new WaitForSeconds(0.4f);

            counter--;
        }

        //Loaded
        titleMenuUI.loadingPanel.SetActive(false);

    }


    /// <summary>
    /// Event when back to main
    /// </summary>
    public void PressBackButton()
    {
        NativeBridge.BackToNative();
    }
   
    /// <summary>
    /// Press send message
    /// </summary>
    public void PressSendMesage()
    {

    }

    public void PressGotoARScene()
    {
        SceneManager.LoadScene("AR");
    }

    public void PressGotoGameScene()
    {
        SceneManager.LoadScene("Game");
    }

    public void PressGotoMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// The cap object is hidden along with the title panel, so the tutorial panel shows alone.
    /// </summary>
    public void PressTutorial()
    {
        titleMenuUI.cokeCap.SetActive(false);
        titleMenuUI.panel.SetActive(false);
        tutorialUI.panel.SetActive(true);
    }


}
