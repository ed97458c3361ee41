using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI text printer for summary screen, when run game is over.
/// </summary>
public class ResultPrinter : MonoBehaviour {

	[SerializeField]
	public Text enemiesCrashed;

	[SerializeField]
	public Text coins;

	void Update ()
    {
        // The highscore is the stored close-overtakes count, 0 when never saved.
        enemiesCrashed.text = UILocalizator.DICTIONARY.GetString(Dictionary.UIText.HIGHSCORE) + ": " + PrefsHelper.GetInt(GameController.PREFS_CLOSE_OVERTAKE, 0);
        coins.text = "$" +  PrefsHelper.GetMoney();
    }
}
