using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs; every write is saved at once.
/// </summary>
public static class PrefsHelper
{
	public static int GetInt (string key, int defaultValue)
	{
		return PlayerPrefs.GetInt (key, defaultValue);
	}
	
	public static void SetInt (string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.Save ();
	}
	
	public static bool GetBool (string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt (key, defaultValue ? 1 : 0) == 1;
	}
	
	public static void SetBool (string key, bool value)
	{
		SetInt (key, value ? 1 : 0);
	}
	
	public static int GetMoney ()
	{
		return GetInt ("prefs_money", 0);
	}
	
	public static void AddMoney (int money)
	{
		SetInt ("prefs_money", GetMoney () + money);
	}
	
	/// <summary>
	/// Counts this start of the app, 1 for the first.
	/// </summary>
	public static int RegisterAppStart ()
	{
		int starts = GetInt ("prefs_app_starts", 0) + 1;
		SetInt ("prefs_app_starts", starts);
		return starts;
	}
}
