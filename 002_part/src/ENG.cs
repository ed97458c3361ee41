/// <summary>
/// English, in the order of Dictionary.UIText.
/// </summary>
public class ENG : Dictionary {
	
	public override void Create () {
		Add ("PLAY", "TOP PLAYERS", "MORE GAMES", "WHAT'S NEW", "SETTINGS", "GIFTS", "MUSIC", "STEERING",
			"BEST", "COINS", "BACK", "NEXT", "BUY", "ITEM PURCHASED", "NOT ENOUGH COINS", "LOADING",
			"OWNED", "TAP TO START", "YOU DIED", "HIGHSCORE", "CLOSE OVERTAKES", "GAME PAUSED",
			"GAME OVER", "PLEASE WAIT", "SERVICE UNAVAILABLE", "VIDEO", "CONGRATULATIONS! YOU CLAIMED",
			"HAVING FUN?", "RATE THE GAME", "CLOSE", "RATE", "MONEY EARNED", "TOTAL CLOSE CALLS");
	}
}
