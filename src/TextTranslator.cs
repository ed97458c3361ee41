using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a Text and shows the string of its key in the current language.
/// </summary>
public class TextTranslator : MonoBehaviour
{
	public Dictionary.UIText key;
	
	public void Translate (Dictionary dictionary)
	{
		GetComponent<Text> ().text = dictionary.GetString (key);
	}
}
