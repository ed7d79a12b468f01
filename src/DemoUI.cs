/*
 * Menu screen: Start plays title music, hides the tutorial panel, shows the stored best score and
 * runs a timed loading animation. The public Press methods are button handlers that load a scene,
 * return to native code or open the tutorial panel. ScaleChange forwards a slider value as a
 * scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class DemoUI : MonoBehaviour
{
    public GameObject tutorialPannel;
    public Text highScore;
    public GameObject loadingPanel;
    public Text loadingText;

    // Use this for initialization
    void Start()
    {
        SoundController.Instance.ApplyNormalSnapshot();
        SoundController.Instance.PlaySound("TitleMusic");

        tutorialPannel.SetActive(false);
        highScore.text = "BEST: " + DataPersistenceController.Instance.HighScoreString();

        loadingPanel.SetActive(true);
        StartCoroutine("DoLoadingAnimation");
    }

     /// <summary>
     /// Runs six steps 0.4 seconds apart, about 2.4 seconds in all. Steps one to four add dots up
     /// to "Loading....". At count 2 the text resets, so the last two steps show "Loading." and
     /// "Loading..", and then the panel hides.
     /// </summary>
     IEnumerator DoLoadingAnimation()
     {
         int count = 6;
         loadingText.text = "Loading";
         while(count > 0)
         {
                if(count == 2)
                {
                    loadingText.text = "Loading";
                }

                loadingText.text += ".";

                if(count != 0)
               yield return new WaitForSeconds(0.4f);

                count--;
         }
         loadingPanel.SetActive(false);
     }

    public void PressBackButton()
    {
        NativeBridge.BackToNative();
    }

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
    /// The raw slider value is passed straight to ARPlaneChooser.SetScale with no remapping.
    /// </summary>
    public void ScaleChange(Slider slider)
    {
         Debug.Log("value:" + slider.value);
        ARPlaneChooser.Instance.SetScale(slider.value);
    }

    public void PressTutorial()
    {
        tutorialPannel.SetActive(true);
    }
}
