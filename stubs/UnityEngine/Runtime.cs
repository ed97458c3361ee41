// Stand-in of the Unity engine, not the engine itself: time, input, logging, preferences, audio,
// scenes, the social platform, UI and attributes, with only the members that the game's scripts
// call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1, deltaTime, time;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		/// <summary>Set by the host.</summary>
		public static Vector3 acceleration;

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Application
	{
		/// <summary>
		/// Prints the address to standard output instead of opening it, as Unity would.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
	}

	/// <summary>Kept in playerprefs.txt, a key, a tab and a value a line.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values() => values ??= File.Exists("playerprefs.txt")
			? File.ReadAllLines("playerprefs.txt").Select(line => line.Split('\t')).ToDictionary(kv => kv[0], kv => kv[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue) => int.TryParse(GetString(key, null), out int value) ? value : defaultValue;
		public static string GetString(string key, string defaultValue) => Values().GetValueOrDefault(key, defaultValue);
		public static void SetInt(string key, int value) => Values()[key] = value.ToString();
		public static void SetString(string key, string value) => Values()[key] = value;
		public static void Save() => File.WriteAllLines("playerprefs.txt", Values().Select(kv => kv.Key + "\t" + kv.Value));
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		/// <summary>
		/// Play and Pause only flip isPlaying and no sound is made, unlike Unity; PlayOneShot below
		/// logs the clip name instead of playing it.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + clip?.name);
	}

	public class ParticleSystem : Component
	{
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	public static class Social
	{
		/// <summary>Set by PlayGamesPlatform.Activate.</summary>
		public static ISocialPlatform Active;

		public static ILocalUser localUser => Active.localUser;

		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, whereas Unity adds the required component when the script is added
		/// to an object.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>At the end of the frame, the host's scene of that index replaces this one.</summary>
		public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Toggle : Component
	{
		public bool isOn;
	}
}
