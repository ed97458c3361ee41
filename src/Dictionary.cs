/*
 * Holds one language's UI strings in a Hashtable keyed by UIText: the constructor makes the table
 * and then runs the subclass's Create, which fills it through Add, and GetString casts the stored
 * value back.
 */
using System.Collections;

public abstract class Dictionary {

	public enum UIText {
		PLAY,
		TOP_PLAYERS,
		MORE_GAMES,
		WHATS_NEW,
		SETTINGS,
		GIFTS,
		MUSIC,
		STEERING,
		BEST,
		COINS,
		BACK,
		NEXT,
		BUY,
		ITEM_PURCHASE_SUCCESS,
		ITEM_PURCHASE_NO_MONEY,
		LOADING,
		OWNED,
		TAP_TO_START,
		YOU_DIED,
		HIGHSCORE,
		CLOSE_OVERTAKES,
		GAME_PAUSED,
		GAME_OVER,
		PLEASE_WAIT,
		SERVICE_UNAVAILABLE,
		VIDEO,
		CONGRATS_YOU_CLAIMED_A_REWARD,
		HAVING_FUN,
		RATE_THE_GAME,
		CLOSE,
		RATE,
		MONEY_EARNED,
		TOTAL_CLOSE_CALLS,
	}
	
	public abstract void Create();

	public Hashtable d;

	public Dictionary() {
		d = new Hashtable();
		Create();
	}
		
	/// <summary>
	/// Adds the texts in the order of UIText, for Create.
	/// </summary>
	protected void Add(params string[] texts) {
		for (int i = 0; i < texts.Length; i++) {
			// The i-th text is keyed by the UIText whose value is i, so a second Add call that
			// starts again at index 0 throws on the duplicate key.
			d.Add((UIText) i, texts[i]);
		}
	}
	
	public string GetString(UIText uiText) {
		return (string) d [uiText];
	}
}
