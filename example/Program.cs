using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: loads the menu, then reads commands from standard input, one a line.
/// </summary>
public static class Program
{
	/// <summary>
	/// Register fills Engine.scenes, so it has to run before the first scene load. The loop ends
	/// when standard input closes.
	/// </summary>
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene(0);
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Run(string line)
	{
		// Repeated spaces give no empty words. A blank line gives no words, so FirstOrDefault is
		// null and the null case ignores it.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case "click":
				// The fourth word is optional. Without it the method gets null, which
				// Convert.ChangeType passes on for reference parameters.
				Click(words[1], words[2], words.Length > 3 ? words[3] : null);
				break;
			case "frames":
				// "frames 3" advances three frames of 1/60 second each. Zero or a negative count
				// advances none.
				for (int i = int.Parse(words[1]); i > 0; i--)
					Engine.Frame(1 / 60f);
				break;
			case "key":
				Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
				break;
			case "tilt":
				Input.acceleration.x = float.Parse(words[1]);
				break;
			case "focus":
				Engine.Broadcast("OnApplicationFocus", bool.Parse(words[1]));
				break;
			case "show":
				foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
					Console.WriteLine(text.name + ": " + text.text);
				break;
			case null:
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	/// <summary>Calls a method of the active component of that type, as a button's On Click does.</summary>
	static void Click(string typeName, string methodName, string arg)
	{
		Type type = typeof(GameController).Assembly.GetType(typeName);
		Component target = type == null ? null
			: UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType);
		MethodInfo method = type?.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (target == null)
			Console.WriteLine("no active " + typeName);
		else if (method == null)
			Console.WriteLine("no method " + typeName + "." + methodName);
		else
			method.Invoke(target, method.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType)).ToArray());
	}
}
