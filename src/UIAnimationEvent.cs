/*
 * Public methods meant to be called from animation events on the same object. They hide the object
 * when an animation ends, play pop and landing sounds, and fade the title message in or out. The
 * fades use FadeObject coroutines running on this component.
 */
using UnityEngine;

//helper class to monitor animation event
public class UIAnimationEvent : MonoBehaviour 
{
    /// <summary>
    /// Turning the object off at the end of the clip also stops its Animator until it is turned on
    /// again.
    /// </summary>
    public void CompleteAnimation()
    {
        gameObject.SetActive(false);
    }

    public void CompleteGameOverAnimation()
    {

    }

    public void CapPopsEvent()
    {
        SoundController.Instance.PlaySound("PopsSFX");
    }

    public void CapLandingEvent()
    {
        SoundController.Instance.PlaySound("CapFailSFX");
    }

    public void GameOverCapHitBottleEvent()
    {
        SoundController.Instance.PlaySound("CapFailSFX");
    }

    public void GameOverGameOverPopsEvent()
    {
        SoundController.Instance.PlaySound("PopsSFX");
    }


    public void ShowTitleMessage()
    {
        TitleUIController.Instance.menuUI.titleMessage.gameObject.SetActive(true);
        // The message is activated before the fade-in, since a coroutine fade on an inactive
        // object would not be seen.
        StartCoroutine(FadeObject.TextFadeIn(TitleUIController.Instance.menuUI.titleMessage, 0.5f, null));
    }

    public void EndTitleMessage()
    {
        // The fade-out callback deactivates the message only after its 0.5 s fade ends.
        StartCoroutine(FadeObject.TextFadeOut(TitleUIController.Instance.menuUI.titleMessage, 0.5f, ()=> 
                                              {
                                                  TitleUIController.Instance.menuUI.titleMessage.gameObject.SetActive(false);
                                              }));
    }

}
