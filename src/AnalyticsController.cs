using UnityEngine;

public class AnalyticsController {

	/// <summary>
	/// Both start times are Time.time seconds, so the logged durations follow Time.timeScale and
	/// stop growing while it is 0.
	/// </summary>
	private static float sessionStartTime;
	private static float gameStartTime;

	public AnalyticsController ()
	{
		
	}

	public static void START_SESSION ()
	{
		sessionStartTime = Time.time;
	}

	public static void END_SESSION ()
	{
		// Measured from the last START_SESSION, or from scene load if it was never called, since
		// the static defaults to 0.
		float timeDuration = Time.time - sessionStartTime;
		Utility.DebugLog("Session Time" + timeDuration);
	}

	public static void START_GAME ()
	{
		gameStartTime = Time.time;
	}

	public static void END_GAME ()
	{
		float timeDuration = Time.time - gameStartTime;
		Utility.DebugLog("Game Time" + timeDuration);
	}

	/// <summary>
	/// The button name is appended to a fixed prefix, so "Play" is sent as "ARGame-Cube
	/// Hopper-Play".
	/// </summary>
	public static void KEY_PRESS (string eventName)
	{
		// AUGMENTED REALITY - CUBE HOPPER- To track the tap events within the game
		// Need to pass the button name in the event string.
		NativeBridge.GameAnalyticsEvent ("event", "buttonTap", "buttonName", "ARGame-Cube Hopper-" + eventName);
	}

	public static void SCORE (int score)
	{
	}

	public static void BUBBLE_COUNT (int bubbleCount)
	{
	}

	public static void CHERRY_COUNT (int cherryCount)
	{
	}

	public static void FLAG_COUNT (int flagCount)
	{
	}
		

	public static void ABANDON_REMAING_LIFES (int life)
	{
	}

	public static void ABANDON_FROM (string sceenName)
	{
	}

	public static void ABANDON_SCORE (int score)
	{
	}

	public static void ABANDON_BUBBLE (int bubble)
	{
	}
	public static void ABANDON_CHERRY (int cherry)
	{
	}
	public static void ABANDON_FLAG (int flag)
	{
	}

	public static void GameAction (string eventName)
	{
		// AUGMENTED REALITY - CUBE HOPPER- To track the event within the game
		// Need to pass the game action in the event string.
		NativeBridge.GameAnalyticsEvent ("event", "game", "gameAction", "ARGame-Cube Hopper-" + eventName);
	}
}
