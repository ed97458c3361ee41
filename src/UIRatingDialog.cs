using UnityEngine;

/// <summary>
/// The rating prompt; rating once stops it for good.
/// </summary>
public class UIRatingDialog : MonoBehaviour
{
	public const string STORE_URL = "http://studio.example/store?os=android";
	
	public void OnRateClicked ()
	{
		PrefsHelper.SetBool ("prefs_rating_required", false);
		gameObject.SetActive (false);
		NativeHandler.ToURL (STORE_URL);
	}
	
	public void OnCloseClicked ()
	{
		gameObject.SetActive (false);
	}
}
