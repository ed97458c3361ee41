/*
 * Drives the main menu: it refreshes the coin label every frame, opens and saves settings, loads
 * the game scene after a short delay, and grants coins after the player visits an outside page.
 * The leaderboard path chains sign-in, score reporting and the leaderboard view through callbacks,
 * and the loading dialog covers the screen until the chain ends or fails. Rewards are held in
 * rewardCoins and rewardingYoutube, which are set before leaving the app and consumed when focus
 * returns.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Logic controller for main menu screen.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    [SerializeField]
    public UILoadingDialog loadingDialog;
    [SerializeField]
    public UIRatingDialog ratingDialog;
    [SerializeField]
    public GameObject settings;
    [SerializeField]
    public Toggle musicToggle;
    [SerializeField]
    public GameObject gifts;
    [SerializeField]
    public UIDialog rewardClaimedDialog;

    /// <summary>
    /// Coins waiting to be credited; ConsumeReward adds them and then resets this to zero.
    /// </summary>
    private int rewardCoins;
    public static string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

    [SerializeField]
    public GameObject moreGamesBubble;

    [SerializeField]
    public Text highscore;

    [SerializeField]
    public Text money;

    /// <summary>
    /// Set only by RewardYoutube, so only that path is credited on the next focus gain.
    /// </summary>
    private bool rewardingYoutube;

    void Start()
    {
        // WaitForSeconds in LoadLevelDelayed runs on scaled time, so a timeScale of 0 left over
        // from elsewhere would stop the scene load from ever firing.
        Time.timeScale = 1;

        GameController.CRASH_COUNT = 0;

        // Random.Range with ints excludes the upper bound, so 50 of the 100 values (0 to 49) show
        // the bubble, an even chance.
        moreGamesBubble.SetActive(Random.Range(0,100) < 50);

        // The rating dialog appears only after more than five starts, for example on the sixth,
        // and only while the pref is unset or still true.
        if (PrefsHelper.RegisterAppStart() > 5
            && PrefsHelper.GetBool("prefs_rating_required", true))
        {
            ratingDialog.gameObject.SetActive(true);
        }

        // Activation comes before any Social call, so Social.localUser in
        // LoginToGooglePlayServices goes through Play Games.
        PlayGamesPlatform.Activate();
    }

    void Update()
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        money.text = UILocalizator.DICTIONARY.GetString(Dictionary.UIText.COINS) +": " + PrefsHelper.GetMoney();
    }

    public void OnPlayClicked()
    {
        UpdateLoadingPanel(UILocalizator.DICTIONARY.GetString(Dictionary.UIText.LOADING), true, false);
        StartCoroutine(LoadLevelDelayed());
    }

    public void OnLeaderboardClicked()
    {
		UpdateLoadingPanel(UILocalizator.DICTIONARY.GetString(Dictionary.UIText.PLEASE_WAIT)  + "...", true, false);
        LoginToGooglePlayServices();
    }

    public void OnWebClicked()
    {
        NativeHandler.ToURL("http://studio.example?os=android");
    }

    public void OnMoreGamesClicked()
    {
        moreGamesBubble.SetActive(false);
        NativeHandler.ToMoreApps();
    }

    public void OnSettingsClicked()
    {
        // The toggle is loaded from prefs, default off, each time the panel opens; changes are
        // saved only when the panel is closed.
        musicToggle.isOn = PrefsHelper.GetBool("player_music", false);
        settings.SetActive(true);
        settings.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(settings.GetComponent<CanvasGroup>().alpha, 1,  Time.deltaTime * 1.1f);
    }

    public void OnSettingsCloseClicked()
    {
        settings.SetActive(false);
        PrefsHelper.SetBool("player_music", musicToggle.isOn);
    }

    IEnumerator LoadLevelDelayed()
    {
        yield return new WaitForSeconds(0.2f);
        SceneManager.LoadScene(1);
    }

    private void UpdateLoadingPanel(string msg, bool isPanelActive, bool isCloseBtnActive)
    {
        // Text and closeability are set before the dialog is shown or cleared.
        loadingDialog.SetText(msg);
        loadingDialog.SetCloseable(isCloseBtnActive);

		if(isPanelActive){
			loadingDialog.Show();
		}else{
			loadingDialog.Clear();
		}
    }

    public void ShowGifts(bool active)
    {
        gifts.SetActive(active);
        UpdateUI();
    }

    public void RewardFacebook(int coins)
    {
        rewardCoins = coins;
        NativeHandler.ToURL("https://www.facebook.com/sample.racing.page/");
    }

    public void RewardYoutube(int coins)
    {
        rewardingYoutube = true;
        rewardCoins = coins;
        NativeHandler.ToYoutube();
    }

    void OnApplicationFocus(bool focusStatus)
    {
        Log.i("getting focus");
        // The flag is cleared after crediting, so later focus changes do not pay the reward twice.
        if (focusStatus && rewardingYoutube)
        {
            ConsumeReward();
            rewardingYoutube = false;
        }
    }

    private void ConsumeReward()
    {
        Log.i("consuming a reward: " + rewardCoins);
        PrefsHelper.AddMoney(rewardCoins);
		rewardClaimedDialog.Show(UILocalizator.DICTIONARY.GetString(Dictionary.UIText.CONGRATS_YOU_CLAIMED_A_REWARD) + " $" + rewardCoins);
        rewardCoins = 0;
    }

    public void LoginToGooglePlayServices()
    {
        // Any failure in this chain shows a closeable error panel, because the wait panel opened
        // by OnLeaderboardClicked cannot be dismissed.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                SubmitScoreToLeaderboard ();
            }
            else
            {
				UpdateLoadingPanel(UILocalizator.DICTIONARY.GetString(Dictionary.UIText.SERVICE_UNAVAILABLE), true, true);
            }
        });
    }

    public void SubmitScoreToLeaderboard()
    {
        // The score is reported before the leaderboard opens, so the view can include the latest
        // value.
        int progress = PrefsHelper.GetInt(GameController.PREFS_CLOSE_OVERTAKE, 0);

        Social.ReportScore(progress, LEADERBOARD_ID, (bool success) =>
        {
            if (success)
            {
                ShowLeaderboard();
            }
            else
            {
				UpdateLoadingPanel(UILocalizator.DICTIONARY.GetString(Dictionary.UIText.SERVICE_UNAVAILABLE), true, true);
            }
        });
    }

    public void ShowLeaderboard()
    {
        UpdateLoadingPanel(string.Empty, false, false);
        PlayGamesPlatform.Instance.ShowLeaderboardUI(LEADERBOARD_ID);
    }
}
