/*
 * When OnAnimationComplete runs, it sends functionName as a message to this object, or, with
 * sendToParent set, to its parent if one exists.
 */
using UnityEngine;

public class SendAnimationEvent : MonoBehaviour
{
    public bool sendToParent;
    public string functionName = "OnCompleted";

    public void OnAnimationComplete()
    {
        if (sendToParent)
        {
            if (transform.parent != null)
            {
                transform.parent.gameObject.SendMessage(functionName);
            }
        }
        else
        {
            gameObject.transform.SendMessage(functionName);
        }

    }
}
