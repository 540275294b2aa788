/*
 * Keeps the running gem count, elapsed seconds, best results and current level in Unity
 * PlayerPrefs under fixed string keys, so all state lives in those keys and every method is
 * static. NewGameStats zeroes the running totals and the Update methods add to them.
 * UpdateMaxScore then copies the totals into the high_gems and high_time keys when they match or
 * beat the stored bests.
 */
using UnityEngine;

public class GreenPrefs
{
	public static void NewGameStats()
	{
		PlayerPrefs.SetInt("stored_gems", 0);
		PlayerPrefs.SetInt("stored_time", 0);
	}

	/// <summary>
	/// The method reads, adds and writes the stored total. PlayerPrefs.GetInt yields 0 for a
	/// missing key, so this also works before NewGameStats has run.
	/// </summary>
	public static void UpdateGemCount(int pickedGems)
	{
		int prefGems = PlayerPrefs.GetInt("stored_gems");
		prefGems += pickedGems;
		PlayerPrefs.SetInt("stored_gems", prefGems);
	}

	public static void UpdateTimeCount(int passedTime)
	{
		int prefTime = PlayerPrefs.GetInt("stored_time");
		prefTime += passedTime;
		PlayerPrefs.SetInt("stored_time", prefTime);
	}

	public static int GetStoredGems()
	{
            return PlayerPrefs.GetInt("stored_gems");
	}

	public static int GetStoredSec()
	{
            return PlayerPrefs.GetInt("stored_time");
	}

	/// <summary>
	/// Formats stored seconds as m:ss. For example, 125 gives mins 2 and a remainder of 5, so
	/// "2:05". Totals above 356460 show "LONG" instead.
	/// </summary>
	public static string GetStoredTime()
	{
		int prefTime = PlayerPrefs.GetInt("stored_time");
		int mins = prefTime / 60;
		
		if(prefTime > 356460)
		{
			return "LONG";
		}
		
		return "" + mins + ":" + (prefTime - mins * 60).ToString("00");
	}

	/// <summary>
	/// For gems, more is better and ties also overwrite. For time, lower is better, and a stored
	/// best of 0 counts as no best yet, so any time is accepted.
	/// </summary>
	public static void UpdateMaxScore()
	{
		int prefGems = PlayerPrefs.GetInt("stored_gems");
		int prefScore = PlayerPrefs.GetInt("high_gems");
		if(prefGems >= prefScore)
		{
			SetHighGems(prefGems);
		}

		int prefTime = PlayerPrefs.GetInt("stored_time");
		int prefBestTime = PlayerPrefs.GetInt("high_time");
		
		if(prefBestTime == 0 || prefTime <= prefBestTime)
		{
			SetHighTime(prefTime);
		}
	}

	public static void SetHighGems(int gems)
	{
            PlayerPrefs.SetInt("has_high_score", 1);
            PlayerPrefs.SetInt("high_gems", gems);
	}
	
	public static void SetHighTime(int time)
	{
            PlayerPrefs.SetInt("has_high_score", 1);
            PlayerPrefs.SetInt("high_time", time);
	}

	public static bool HasHighScore()
	{
            return PlayerPrefs.GetInt("has_high_score") > 0;
	}

	public static int GetHighGems()
	{
            return PlayerPrefs.GetInt("high_gems");
	}

	public static string GetHighTime()
	{
		int prefTime = PlayerPrefs.GetInt("high_time");
		int mins = prefTime / 60;
		
		if(prefTime > 356460)
		{
			return "LONG";
		}
			
		return "" + mins + ":" + (prefTime - mins * 60).ToString("00");
	}

	public static void SetCurrentLevel(int cLevel)
	{
            PlayerPrefs.SetInt("cLevel", cLevel);
	}

	public static int GetCurrentLevel()
	{
            return PlayerPrefs.GetInt("cLevel");
	}

	public static void IncrementCurrentLevel()
	{
            int cLevel = GetCurrentLevel();
            cLevel++;
            SetCurrentLevel(cLevel);
	}
}
