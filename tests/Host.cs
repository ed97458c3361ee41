/*
 * Base for the xunit tests: each constructor call deletes the saved preferences file, resets the
 * engine, the static crash count and vehicle choice, creates the English localizer, captures
 * console output in Out and errors in Log, and registers the scenes; parallel runs are off because
 * all of this is process-wide static state.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts afresh with no saved preferences; keeps what is printed and logged.</summary>
public abstract class Host
{
	protected readonly StringWriter Out = new StringWriter(), Log = new StringWriter();

	protected Host()
	{
		File.Delete("playerprefs.txt");
		Engine.Reset();
		GameController.CRASH_COUNT = 0;
		VehicleSelectMenuController.SELECTED_VEHICLE_INDEX = 0;
		UILocalizator.CreateInstance("ENG");
		System.Console.SetOut(Out);
		System.Console.SetError(Log);
		Scenes.Register();
	}

	protected static void Do(params string[] lines) => System.Array.ForEach(lines, Program.Run);

	protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

	protected static string TextOf(string name) => System.Array.Find(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.name == name)?.text;
}
