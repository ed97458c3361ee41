/*
 * Tests of the main menu, scene 0, driven through Program.Run commands such as "frames n", "click
 * Type Method args" and "focus true". They check label texts, objects found in the scene,
 * preferences and what is printed to Out, where scene loads appear as "scene n" and opened links
 * as "open URL: ...".
 */
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MenuTests : Host
{
	[Fact]
	public void CoinTurnsItsAnglesInDegreesASecond()
	{
		Engine.LoadScene(0);
		TurnAndMove coin = Find<TurnAndMove>();
		// With the x and z angles zeroed only the y turn remains; the expected forward (0.7071,
		// 0.7071) is (0,0,1) turned 45 degrees about y, that is sin 45 and cos 45.
		coin.angleX = coin.angleZ = 0;
		Do("frames 60");
		Vector3 forward = coin.transform.rotation * new Vector3(0, 0, 1);
		Assert.Equal(0.7071f, forward.x, 3);
		Assert.Equal(0.7071f, forward.z, 3);
	}

	[Fact]
	public void MenuStartResetsTheRunShowsTheCoinsAndPromptsRatingFromTheSixthStartUntilRated()
	{
		// Each start first sets the time scale to 0 and the crash count to 3, so the checks after
		// the loop show that a menu start restores 1 and 0; the rating dialog must appear on the
		// sixth start and not before.
		for (int start = 1; start <= 6; start++)
		{
			Time.timeScale = 0;
			GameController.CRASH_COUNT = 3;
			Engine.LoadScene(0);
			Do("frames 1");
			Assert.Equal(start == 6, Find<UIRatingDialog>() != null);
		}
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, GameController.CRASH_COUNT);
		// After a menu start the Play Games instance must be the active social platform.
		Assert.Same(PlayGamesPlatform.Instance, Social.Active);
		PrefsHelper.AddMoney(120);
		// One frame lets the coin label update, and rating from the sixth start's dialog must make
		// the store address the last printed line.
		Do("frames 1", "click UIRatingDialog OnRateClicked");
		Assert.Equal("COINS: 120", TextOf("lblCoins"));
		Assert.EndsWith("open URL: " + UIRatingDialog.STORE_URL + "\n", Out.ToString());
		// Once rated, a seventh start must show no dialog.
		Engine.LoadScene(0);
		Do("frames 1");
		Assert.Null(Find<UIRatingDialog>());
	}

	[Fact]
	public void PlayLoadsTheVehicleChoiceThenTheRunWithTheChosenVehicle()
	{
		Engine.LoadScene(0);
		// Eleven frames after Play the loading label shows but scene 1 is not yet printed; after
		// three more frames the vehicle menu takes clicks, one Next moves the choice from index 0
		// to 1, and two frames after Play the run holds that vehicle, Pickup.
		Do("frames 1", "click MainMenuController OnPlayClicked", "frames 11");
		Assert.Equal("LOADING", TextOf("lblLoading"));
		Assert.DoesNotContain("scene 1", Out.ToString());
		Do("frames 3", "click VehicleSelectMenuController OnNextClicked", "click VehicleSelectMenuController OnPlayClicked", "frames 2");
		Assert.Equal("Pickup", Find<PlayerVehicleController>().name);
	}

	[Fact]
	public void LeaderboardReportsTheBestCloseOvertakesOrSaysTheServiceIsUnavailable()
	{
		// The stored best of 7 close overtakes is what the leaderboard must receive; with sign-in
		// accepted no loading dialog may remain.
		PrefsHelper.SetInt(GameController.PREFS_CLOSE_OVERTAKE, 7);
		Engine.LoadScene(0);
		Do("frames 1", "click MainMenuController OnLeaderboardClicked");
		Assert.Contains("leaderboard " + MainMenuController.LEADERBOARD_ID + ": 7", Out.ToString());
		Assert.Null(Find<UILoadingDialog>());
		// Sign-in is refused for one click and set back at once, since Host does not reset the
		// Play Games instance between tests; the refusal must show the unavailable message in the
		// German just chosen.
		PlayGamesPlatform.Instance.refuseSignIn = true;
		Do("click UILocalizator OnSwitchLangClicked GER", "click MainMenuController OnLeaderboardClicked");
		PlayGamesPlatform.Instance.refuseSignIn = false;
		Assert.Equal("DIENST NICHT VERFÜGBAR", TextOf("lblLoading"));
		// Clear must remove the dialog again.
		Do("click UILoadingDialog Clear");
		Assert.Null(Find<UILoadingDialog>());
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		Engine.LoadScene(0);
		Do("frames 1", "click MainMenuController OnWebClicked", "click MainMenuController OnMoreGamesClicked",
			"click MainMenuController RewardFacebook 10");
		// With the scene lines removed, the three clicks must print exactly these three addresses
		// in this order; the 10 passed to RewardFacebook does not appear in the output.
		Assert.Equal("open URL: http://studio.example?os=android\nopen URL: " + NativeHandler.MORE_APPS_URL
			+ "\nopen URL: https://www.facebook.com/sample.racing.page/\n", Out.ToString().Replace("scene 0\n", ""));
		Assert.False(Find<MainMenuController>().moreGamesBubble.activeSelf);
	}

	[Fact]
	public void SettingsKeepTheMusicChoiceThatTheRunFollows()
	{
		PrefsHelper.SetBool("player_music", true);
		Engine.LoadScene(0);
		Do("frames 1", "click MainMenuController OnSettingsClicked");
		MainMenuController menu = Find<MainMenuController>();
		// The toggle is set from the saved true; switching it off and closing settings must store
		// false, since the run then starts without music.
		Assert.True(menu.musicToggle.isOn);
		menu.musicToggle.isOn = false;
		Do("click MainMenuController OnSettingsCloseClicked");
		Assert.False(menu.settings.activeSelf);
		Engine.LoadScene(2);
		Do("frames 1", "click GameController OnGameStart");
		Assert.False(Find<AudioController>().music.isPlaying);
		// Pause and resume must read the preference again and start the music.
		PrefsHelper.SetBool("player_music", true);
		Do("click GameController OnPauseClicked", "click GameController OnResumeClicked");
		Assert.True(Find<AudioController>().music.isPlaying);
	}

	[Fact]
	public void YoutubeRewardIsPaidOnceWhenFocusReturns()
	{
		Engine.LoadScene(0);
		Do("frames 1", "click MainMenuController ShowGifts true");
		Assert.True(Find<MainMenuController>().gifts.activeSelf);
		// Claiming the Youtube reward opens the video address but pays nothing yet; two focus
		// returns and a frame must pay 50 once, not 100, and show the reward text.
		Do("click MainMenuController ShowGifts false", "click MainMenuController RewardYoutube 50");
		Assert.False(Find<MainMenuController>().gifts.activeSelf);
		Assert.Contains("open URL: " + NativeHandler.YOUTUBE_URL, Out.ToString());
		Do("focus true", "focus true", "frames 1");
		Assert.Equal(50, PrefsHelper.GetMoney());
		Assert.Equal("CONGRATULATIONS! YOU CLAIMED $50", TextOf("lblReward"));
	}

	[Fact]
	public void LanguageSwitchTranslatesAndIsKeptForTheNextStart()
	{
		// The language is written straight to PlayerPrefs.
		PlayerPrefs.SetString("setting_lang", "RUS");
		// NextProgramStart nulls the private static INSTANCE field that Host filled with English,
		// so the next menu start builds the localizer anew from the saved language.
		NextProgramStart();
		Engine.LoadScene(0);
		Do("frames 1");
		Assert.Equal("ИГРАТЬ", TextOf("lblPlay"));
		Do("click UILocalizator OnSwitchLangClicked ESP");
		Assert.Equal("JUGAR", TextOf("lblPlay"));
		// An unknown language code must leave the Spanish text in place.
		Do("click UILocalizator OnSwitchLangClicked XYZ");
		Assert.Equal("JUGAR", TextOf("lblPlay"));
		// After an engine reset and another cleared localizer, Spanish must come back, which shows
		// the switch was saved.
		Engine.Reset();
		NextProgramStart();
		Engine.LoadScene(0);
		Do("frames 1");
		Assert.Equal("JUGAR", TextOf("lblPlay"));
	}

	/// <summary>A new process starts with no dictionary.</summary>
	static void NextProgramStart() => typeof(UILocalizator).GetField("INSTANCE", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
}
