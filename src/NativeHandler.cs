using UnityEngine;

/// <summary>
/// Hands the game to the native side that shows ads, which is not here: in test mode each hand-off
/// is answered at once with its callback to the receiver.
/// </summary>
public static class NativeHandler
{
	public const string MORE_APPS_URL = "http://studio.example/games?os=android";
	public const string YOUTUBE_URL = "http://studio.example/youtube?os=android";
	
	private static GameObject receiver;
	
	public static void EnableTestMode (GameObject callbackReceiver)
	{
		receiver = callbackReceiver;
	}
	
	public static void OnGameEnter ()
	{
		Answer ("OnGameEnterCallback");
	}
	
	public static void OnGameBreak ()
	{
		Answer ("OnGameBreakCallback");
	}
	
	public static void OnGameExit ()
	{
		Answer ("OnGameExitCallback");
	}
	
	private static void Answer (string callback)
	{
		if (receiver != null)
		{
			Log.i ("native test mode answers " + callback);
			receiver.SendMessage (callback);
		}
	}
	
	public static void ToURL (string url)
	{
		Application.OpenURL (url);
	}
	
	public static void ToMoreApps ()
	{
		ToURL (MORE_APPS_URL);
	}
	
	public static void ToYoutube ()
	{
		ToURL (YOUTUBE_URL);
	}
}
