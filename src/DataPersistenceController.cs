/*
 * Wraps Unity PlayerPrefs so that game settings and progress are read and written through
 * properties on a single scene instance, reached via Instance. Every getter reads PlayerPrefs on
 * each call instead of caching, so a value written anywhere is seen on the next read. Every setter
 * writes straight through. Booleans are stored as ints; the high score and the volumes are stored
 * as floats.
 */
using UnityEngine;

public class DataPersistenceController : MonoBehaviour
{

	/// <summary>
	/// Assigned in Awake. If several instances wake, the last one to wake is the one other scripts
	/// reach.
	/// </summary>
	public static DataPersistenceController Instance;
	static string highScoreKey = "highScoreKey";
	/// <summary>
	/// Holds the last high score read or written. Every getter overwrites it from PlayerPrefs
	/// before returning, so PlayerPrefs stays the source of the value.
	/// </summary>
	float highScore;

	static string masterVolKey = "masterVolKey";
	static string musicVolKey = "musicVolKey";
	static string sfxVolKey = "sfxVolKey";

	static string sfxMuteKey = "sfxMute";
	static string musicMuteKey = "musicMute";
	static string masterMuteKey = "masterMute";

	static string isTutorialPlayedKey = "isTutorialPlayed";
	static string displayCrackTutorialKey = "displayCrackTutorial";
	static string displayBubbleTutorialKey = "displayBubbleTutorial";
	static string displayCherryTutorialKey = "displayCherryTutorial";
	static string displayCheckPointTutorialKey = "displayCheckPointTutorial";


	private void Awake()
	{
		Instance = this;
	}
	
	public float HighScore
	{
		get
		{
		    highScore = PlayerPrefs.GetFloat (highScoreKey, 0);
			return highScore;
		}

		set
		{
			highScore = value;
			PlayerPrefs.SetFloat (highScoreKey, highScore);
		}
	}

	public string HighScoreString()
	{
		highScore = PlayerPrefs.GetFloat (highScoreKey);
		// The score is truncated to an int and then formatted with group separators and no
		// decimals. For example, 12345.8 becomes "12,345" in a culture that uses commas.
		return ((int)highScore).ToString("N0");
	}

	/// <summary>
	/// Each volume reads as 0 when nothing has been saved under its key.
	/// </summary>
	public float MasterVolume
	{
		get
		{
			return PlayerPrefs.GetFloat (masterVolKey ,0);
		}
		set
		{
			PlayerPrefs.SetFloat (masterVolKey, value);
		}
	}

	public float SFXVolume
	{
		get
		{
			return PlayerPrefs.GetFloat (sfxVolKey,0);
		}
		set
		{
			PlayerPrefs.SetFloat (sfxVolKey, value);
		}
	}

	public float MusicVolume
	{
		get
		{
			return PlayerPrefs.GetFloat (musicVolKey, 0);
		}
		set
		{
			PlayerPrefs.SetFloat (musicVolKey, value);
		}
	}

	/// <summary>
	/// Stored as 1 for muted and 0 for not muted. Any nonzero stored value reads as muted, and a
	/// missing key reads as not muted.
	/// </summary>
	public bool IsMusicVolMute
	{
		get
		{
			return PlayerPrefs.GetInt(musicMuteKey,0) == 0?false:true;
		}
		set
		{
			if (value) {
				PlayerPrefs.SetInt (musicMuteKey, 1);
			} else {
				PlayerPrefs.SetInt (musicMuteKey, 0);
			}
		}
	}

	public bool IsSFXVolMute
	{
		get
		{
			return PlayerPrefs.GetInt(sfxMuteKey,0) == 0?false:true;
		}
		set
		{
			if (value) {
				PlayerPrefs.SetInt (sfxMuteKey, 1);
			} else {
				PlayerPrefs.SetInt (sfxMuteKey, 0);
			}
		}
	}

	public bool IsMasterVolMute
	{
		get
		{
			return PlayerPrefs.GetInt(masterMuteKey,0) == 0?false:true;
		}
		set
		{
			if (value) {
				PlayerPrefs.SetInt (masterMuteKey, 1);
			} else {
				PlayerPrefs.SetInt (masterMuteKey, 0);
			}
		}
	}

	/// <summary>
	/// Stored as 1 once the tutorial has been played. A missing key reads as not played.
	/// </summary>
	public bool IsTutorialPlayed{
		get
		{
			return PlayerPrefs.GetInt(isTutorialPlayedKey,0) == 0?false:true;
		}
		set
		{
			if (value) {
				PlayerPrefs.SetInt (isTutorialPlayedKey, 1);
			} else {
				PlayerPrefs.SetInt (isTutorialPlayedKey, 0);
			}
		}
	}

	/// <summary>
	/// The display flags are stored inverted: 0 or a missing key means show, and 1 means hide. On a
	/// fresh install every hint therefore shows until its setter is given false.
	/// </summary>
	public bool DisplayCrackTutorial{
		get
		{
			return PlayerPrefs.GetInt(displayCrackTutorialKey,0) == 0?true:false;
		}
		set
		{
			if (value) {
				PlayerPrefs.SetInt (displayCrackTutorialKey, 0);
			} else {
				PlayerPrefs.SetInt (displayCrackTutorialKey, 1);
			}
		}
	}


	/// <summary>
	/// Uses the same inverted storage as DisplayCrackTutorial: writing false stores 1 and hides
	/// this hint on later reads.
	/// </summary>
	public bool DisplayBubbleTutorial{
		get
		{
			return PlayerPrefs.GetInt(displayBubbleTutorialKey,0) == 0?true:false;
		}
		set
		{
			if(value){
				PlayerPrefs.SetInt(displayBubbleTutorialKey,0);
			}else{
				PlayerPrefs.SetInt(displayBubbleTutorialKey,1);
			}
		}
	}


	public bool DisplayCherryTutorial{
		get
		{
			return PlayerPrefs.GetInt(displayCherryTutorialKey,0) == 0?true:false;
		}
		set
		{
			if(value){
				PlayerPrefs.SetInt(displayCherryTutorialKey,0);
			}else{
				PlayerPrefs.SetInt(displayCherryTutorialKey,1);
			}
		}
	}


	public bool DisplayCheckPointTutorial{
		get
		{
			return PlayerPrefs.GetInt(displayCheckPointTutorialKey,0) == 0?true:false;
		}
		set
		{
			if(value){
				PlayerPrefs.SetInt(displayCheckPointTutorialKey,0);
			}else{
				PlayerPrefs.SetInt(displayCheckPointTutorialKey,1);
			}
		}
	}

}
