using UnityEngine;
using UnityEngine.UI;

public class UIDialog : MonoBehaviour
{
	public Text message;
	
	public void Show (string text)
	{
		message.text = text;
		gameObject.SetActive (true);
	}
	
	public void OnCloseClicked ()
	{
		gameObject.SetActive (false);
	}
}
