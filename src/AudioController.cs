using UnityEngine;

public class AudioController : MonoBehaviour
{
	public AudioSource crash;
	public AudioSource music;
	
	public void Pause ()
	{
		music.Pause ();
	}
	
	/// <summary>
	/// The music plays only while the menu's music setting is on.
	/// </summary>
	public void Resume ()
	{
		if (PrefsHelper.GetBool ("player_music", false))
		{
			music.Play ();
		}
	}
}
