using UnityEngine;

public static class Log
{
	/// <summary>
	/// Messages go to Unity's log through Debug.Log, at its ordinary level.
	/// </summary>
	public static void i (string message)
	{
		Debug.Log (message);
	}
}
