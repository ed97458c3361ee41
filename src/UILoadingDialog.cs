using UnityEngine;
using UnityEngine.UI;

public class UILoadingDialog : MonoBehaviour
{
	public Text message;
	public GameObject closeButton;
	
	public void SetText (string text)
	{
		message.text = text;
	}
	
	public void SetCloseable (bool closeable)
	{
		closeButton.SetActive (closeable);
	}
	
	public void Show ()
	{
		gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Hides the dialog; its close button calls this too.
	/// </summary>
	public void Clear ()
	{
		gameObject.SetActive (false);
	}
}
