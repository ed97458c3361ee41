using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs; every write is saved at once.
/// </summary>
public static class PrefsHelper
{
	public const string PREFS_MONEY = "prefs_money";
	public const string PREFS_APP_STARTS = "prefs_app_starts";
	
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
		return GetInt (PREFS_MONEY, 0);
	}
	
	public static void AddMoney (int money)
	{
		SetInt (PREFS_MONEY, GetMoney () + money);
	}
	
	/// <summary>
	/// Counts this start of the app and returns the count, 1 for the first start.
	/// </summary>
	public static int RegisterAppStart ()
	{
		int starts = GetInt (PREFS_APP_STARTS, 0) + 1;
		SetInt (PREFS_APP_STARTS, starts);
		return starts;
	}
}
