using UnityEngine;
using UnityEngine.UI;

public class SpeedometerController : MonoBehaviour
{
	public void ShowSpeed (float speed)
	{
		GetComponent<Text> ().text = ((int) speed).ToString ();
	}
}
