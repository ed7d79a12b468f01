/*
 * Logging helpers: DebugLog writes only while the static DebugLogOn flag is set. DebugLogError
 * always logs, with the caller's stack trace appended.
 */
using UnityEngine;
using System.Diagnostics;

public class Utility {

    public static bool DebugLogOn = true;
    public static void DebugLog(string log) {
        if (DebugLogOn) {
            UnityEngine.Debug.Log(log);
        }
    }

    public static void DebugLogError(object message)
    {
        // StackTrace(1) skips this method's own frame, so the trace starts at the caller.
        UnityEngine.Debug.LogErrorFormat("{0}\n{1}", message, new StackTrace(1));
    }
}
