/*
 * Runs one play session. It spawns the selected player vehicle and wires it to the camera,
 * terrain, traffic and speedometer. It then moves between ready, running, paused and finished by
 * setting each controller's state, the audio and Time.timeScale together. Money is recomputed
 * every frame from distance plus close-call earnings. The static CRASH_COUNT outlives scene
 * reloads and, with IN_GAME_AD_FREQ, decides when NativeHandler is called on entry, finish and
 * quit. Those calls continue in the public Callback methods, which hide the loading panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameController : MonoBehaviour 
{	
	public const string PREFS_CLOSE_OVERTAKE = "prefs_close_overtakes";
	
	/// <summary>
	/// Used as a modulus for CRASH_COUNT. With 2, finished games number 2, 4, 6 and so on take the
	/// NativeHandler.OnGameBreak path.
	/// </summary>
	public static int IN_GAME_AD_FREQ = 2;
	
	#region fields and properties
	[HideInInspector]
	public TerrainController terrainController;
	[HideInInspector]
	public PlayerVehicleController playerVehicleController;
	[HideInInspector]
	public CameraController cameraController; 
	[HideInInspector]
	public SpeedometerController speedometer;
	[HideInInspector]
	public TrafficGenerator trafficGenerator;
	[HideInInspector]
	public AudioController audioController;
	[HideInInspector]
	public MessageController messageController;
	
	public Text lblCloseCalls;
	public Text lblMoney;
	public Text lblGameOverMoney;
	public Text lblGameOverCloseCallsCount;
	public Text lblCloseOvertakesMax;
	
	public GameObject gameLoading;
	public GameObject gameStartPanel;
	public GameObject gamePausedPanel;
	public GameObject gameFinishedPanel;
	public GameObject imageCrackedGlass;
	public bool test;
	public int testVehicleIndex;
	
	public PlayerVehicleController.SteeringMode steeringMode = PlayerVehicleController.SteeringMode.ACCELEROMETER; 
	
	public PlayerVehicleController[] playerVehiclePrefabs;
	
	/// <summary>
	/// Static, so it keeps counting across scene loads. It rises by one in each OnGameFinished.
	/// </summary>
	public static int CRASH_COUNT;
	
	private int totalMoney;
	private int distanceMoney;
	private int closeCallsMoney;
	private int closeCallsCount;
	
	#endregion
	
	#region mono behaviour
	// Use this for initialization
	void Awake () 
	{
		cameraController = FindObjectOfType<CameraController> ();
		terrainController = FindObjectOfType<TerrainController> ();
		speedometer = FindObjectOfType<SpeedometerController> ();
		trafficGenerator = FindObjectOfType<TrafficGenerator> ();
		audioController = FindObjectOfType<AudioController> (); 
		messageController = FindObjectOfType<MessageController> ();
	}
	
	// Use this for initialization
	void Start () 
	{			
		// Nothing moves until OnGameStart sets the time scale back to 1.
		Time.timeScale = 0;
		
		imageCrackedGlass.SetActive (false);
		
		// The saved best close-call count, or 0 when none has been stored.
		int closeOvertakesMax = PrefsHelper.GetInt (PREFS_CLOSE_OVERTAKE, 0);
		
		lblCloseOvertakesMax.text = UILocalizator.DICTIONARY.GetString (Dictionary.UIText.HIGHSCORE) + ": " + closeOvertakesMax;
		
		NativeHandler.EnableTestMode (gameObject);
		
		if(test)
		{
			// In test mode this replaces the index chosen in the vehicle select menu.
			VehicleSelectMenuController.SELECTED_VEHICLE_INDEX = testVehicleIndex;
		}
		
		// The selected index must lie within playerVehiclePrefabs, or the indexing throws.
		Transform playerCarTrans = 
			Instantiate (playerVehiclePrefabs [VehicleSelectMenuController.SELECTED_VEHICLE_INDEX].transform);
		
		playerVehicleController = playerCarTrans.GetComponent<PlayerVehicleController> ();
		
		playerVehicleController.steeringMode = steeringMode;
		
		playerVehicleController.SetupCamera (cameraController);
		
		Overtaker overtaker = playerVehicleController.transform.GetComponent<Overtaker> ();
		
		// Each overtake the spawned vehicle reports now calls OnOvertakeDone.
		overtaker.onOvertakeDone += OnOvertakeDone;
		
		terrainController.trackerTransform = playerVehicleController.transform;
		
		playerVehicleController.speedometer = speedometer;
		
		trafficGenerator.playerTransform = playerVehicleController.transform;
		
		gameLoading.SetActive (true);
		// The first session since launch (CRASH_COUNT 0) waits for NativeHandler to call
		// OnGameEnterCallback. After any crash, the callback runs directly.
		if (CRASH_COUNT < 1)
		{
			NativeHandler.OnGameEnter ();
		} 
		else
		{
			OnGameEnterCallback ();	
		}
	}
	
	public void OnGameEnterCallback ()
	{
		Log.i ("OnGameEntercallback");
		gameLoading.SetActive (false);
		OnGameReady ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// On the frame Escape pauses, money and labels are not refreshed.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnPauseClicked ();	
		}
		else
		{
			UpdateMoney ();
			UpdateUI ();
		}
		
	}
	
	private void UpdateMoney ()
	{
		// The cast applies before the integer division, so a distance of 257.9 gives 257 / 10 =
		// 25.
		distanceMoney = (int) playerVehicleController.currentDistance /10;
		totalMoney = distanceMoney + closeCallsMoney;
	}
	private void UpdateUI ()
	{
		lblCloseCalls.text = UILocalizator.DICTIONARY.GetString (Dictionary.UIText.CLOSE_OVERTAKES) + ": " + closeCallsCount;
		lblMoney.text = "$" + totalMoney;
	}
	#endregion
	
	#region game state 
	
	/// <summary>
	/// The time scale is still 0 from Start here, so the start panel waits for OnGameStart.
	/// </summary>
	public void OnGameReady ()
	{
		trafficGenerator.state = TrafficGenerator.State.PAUSED;
		
		terrainController.state = TerrainController.State.PAUSED;
		
		playerVehicleController.state = PlayerVehicleController.State.PAUSED;
		
		cameraController.state = CameraController.State.PAUSED;
		
		audioController.Pause ();
		
		gameStartPanel.SetActive (true);
	}
	
	public void OnGameStart ()
	{
		trafficGenerator.state = TrafficGenerator.State.RESUMED;
		
		terrainController.state = TerrainController.State.RESUMED;
		
		playerVehicleController.state = PlayerVehicleController.State.RESUMED;
		
		cameraController.state = CameraController.State.RESUMED;
		
		audioController.Resume ();
		
		gameStartPanel.SetActive (false);
		
		Time.timeScale = 1;
	}
	
	public void OnGameOver ()
	{
		Log.i ("player destroyed");
		imageCrackedGlass.SetActive (true);
		
		StartCoroutine (FinishGame ());
	}
	
	IEnumerator FinishGame()
	{
		// WaitForSeconds runs on scaled time. Pausing within this second holds off the finish
		// until the game is resumed.
		yield return new WaitForSeconds (1);
		
		OnGameFinished ();
	}
	
	public void OnGameFinished ()
	{
		// Incremented before the modulus test below, so the count includes this game.
		CRASH_COUNT ++;
		
		trafficGenerator.state = TrafficGenerator.State.PAUSED;
		
		terrainController.state = TerrainController.State.PAUSED;
		
		playerVehicleController.state = PlayerVehicleController.State.PAUSED;
		
		cameraController.state = CameraController.State.PAUSED;
		
		audioController.Pause ();
		
		Time.timeScale = 0;
		
		lblGameOverMoney.text = UILocalizator.DICTIONARY.GetString (Dictionary.UIText.MONEY_EARNED) + ": $" + totalMoney;
		lblGameOverCloseCallsCount.text = UILocalizator.DICTIONARY.GetString (Dictionary.UIText.TOTAL_CLOSE_CALLS) + ": " + closeCallsCount;

		PrefsHelper.AddMoney (totalMoney);
		
		int highestCloseOvertakes = PrefsHelper.GetInt (PREFS_CLOSE_OVERTAKE, 0);
		
		// The record is replaced only when strictly beaten.
		if(highestCloseOvertakes < closeCallsCount)
		{
			PrefsHelper.SetInt (PREFS_CLOSE_OVERTAKE, closeCallsCount);
		}
		
		// On a multiple, the results panel stays hidden until OnGameBreakCallback shows it.
		if(CRASH_COUNT % IN_GAME_AD_FREQ == 0)
		{
			gameLoading.SetActive (true);
			NativeHandler.OnGameBreak ();
		}
		else
		{
			gameFinishedPanel.SetActive (true);
		}
	}
	
	public void OnGameBreakCallback ()
	{
		Log.i ("OnGameBreakCallback");
		gameLoading.SetActive (false);
		gameFinishedPanel.SetActive (true);
	}
	
	public void OnPauseClicked()
	{
		trafficGenerator.state = TrafficGenerator.State.PAUSED;
		
		terrainController.state = TerrainController.State.PAUSED;
		
		playerVehicleController.state = PlayerVehicleController.State.PAUSED;
		
		cameraController.state = CameraController.State.PAUSED;
		
		audioController.Pause ();
		
		gamePausedPanel.SetActive (true);
		
		Time.timeScale = 0;
	}
	
	public void OnResumeClicked()
	{
		trafficGenerator.state = TrafficGenerator.State.RESUMED;
		
		terrainController.state = TerrainController.State.RESUMED;
		
		playerVehicleController.state = PlayerVehicleController.State.RESUMED;
		
		cameraController.state = CameraController.State.RESUMED;
		
		audioController.Resume ();
		
		gamePausedPanel.SetActive (false);
		Time.timeScale = 1;
	}
	public void OnRestartClicked()
	{
		// Reloads scene 2. CRASH_COUNT is now above 0, so Start calls OnGameEnterCallback
		// directly.
		SceneManager.LoadScene (2);
	}
	public void OnQuitClicked()
	{
		// The time scale persists across scene loads and is 0 on the paused and finished screens.
		Time.timeScale = 1;
		
		// The native exit call runs only when CRASH_COUNT is not a multiple of IN_GAME_AD_FREQ.
		// Otherwise scene 0 loads at once.
		if(CRASH_COUNT %IN_GAME_AD_FREQ != 0)
		{
			gameLoading.SetActive (true);
			NativeHandler.OnGameExit ();
		}
		else
		{
			SceneManager.LoadScene (0);
		}
	}
	
	public void OnGameExitCallback ()
	{
		Log.i ("OnGameExitCallback");
		gameLoading.SetActive (false);
		SceneManager.LoadScene (0);
	}
	
	public void OnOvertakeDone ()
	{
		Log.i ("overtake done");
		++closeCallsCount;
		
		// Pay scales with the current speed, truncated. For example, speed 34.75 gives 41.7, which
		// becomes 41.
		int closeCallsIncome = (int) (playerVehicleController.currentSpeed * 1.2f);
		closeCallsMoney += closeCallsIncome;
		
		messageController.ShowMessage ("+$" + closeCallsIncome);
	}
	
	#endregion
}
