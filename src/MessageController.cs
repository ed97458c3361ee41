using UnityEngine;
using UnityEngine.UI;

public class MessageController : MonoBehaviour
{
	public Text message;
	public float duration = 1;
	
	private float hideTime;
	
	public void ShowMessage (string text)
	{
		message.text = text;
		message.gameObject.SetActive (true);
		// A new message restarts the timer, so rapid overtakes keep the label up.
		hideTime = Time.time + duration;
	}
	
	void Update ()
	{
		// Time.time does not advance while the time scale is 0, so a message shown before a pause
		// stays up until play resumes.
		if (Time.time >= hideTime)
		{
			message.gameObject.SetActive (false);
		}
	}
}
