/*
 * Bridges Unity to the host platform: going back to native quits the application, analytics events
 * are forwarded to a method on the current Android activity through JNI, and AR-setting results
 * arriving as JSON strings toggle the error popup in GameUIController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NativeBridge : MonoBehaviour
{
    private static void UnityBackToNative()
    {
        Application.Quit();
    }

    private static void OnGameAnalyticsEvent(string _event, string _eventName, string _eventType, string _eventValue)
    {
        using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The activity is reached through UnityPlayer.currentActivity; the using declarations
        // release both Java references when the method returns.
        jo.Call("OnGameAnalyticsEvent", _event, _eventName, _eventType, _eventValue);
    }

    public static void BackToNative()
    {
        UnityBackToNative();
    }

    public static void GameAnalyticsEvent(string _event, string _eventName, string _eventType, string _eventValue)
    {
        OnGameAnalyticsEvent(_event, _eventName, _eventType, _eventValue);
    }

    public void ResetGame()
    {
        TitleUIController.showIntro = true;
        SceneManager.LoadScene("Menu");
    }

    public class ARSettingResponse
    {
        public string status;
        public string title;
        public string message;
    }

    public void HandleARSettingResponse(string response)
    {
        Utility.DebugLog("HandleARSettingResponse:" + response);
        ARSettingResponse res = JsonUtility.FromJson<ARSettingResponse>(response);
        // Only the exact status "failure" shows the popup; any other value hides it and clears the
        // shared error flag.
        if(res.status == "failure")
        {
            GameUIController.Instance.ShowARSettingErrorPopup(res.title, res.message);
        }
        else
        {
            GameUIController.Instance.HideARSettingErrorPopup();
        }
    }
}
