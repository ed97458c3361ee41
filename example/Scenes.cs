using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Dictionary.UIText;

/// <summary>
/// The game's three scenes, built in code as Unity's scene files would hold them, with blank
/// placeholder objects for the art, panels and labels.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The order is shared by the choice screen's vehicles and the run's player prefabs, so one
	/// selected index names the same car in both.
	/// </summary>
	public static readonly string[] PlayerVehicles = { "Coupe", "Pickup", "Roadster" };

	/// <summary>
	/// The array index is the scene number: 0 menu, 1 vehicle choice, 2 run, matching LoadScene(1)
	/// and LoadScene(2) in the controllers.
	/// </summary>
	public static void Register() => Engine.scenes = new System.Action[] { MainMenu, VehicleChoice, Run };

	static GameObject Node(string name, GameObject parent = null, bool active = true)
	{
		GameObject node = new GameObject(name);
		// A null parent leaves the node at the scene root.
		node.transform.parent = parent?.transform;
		// Nodes built inactive are panels and dialogs that the controllers switch on later.
		node.SetActive(active);
		return node;
	}

	static T Node<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
		=> Node(name, parent, active).AddComponent<T>();

	/// <summary>A label; one with a key holds its English text, as the scene file does, and a
	/// TextTranslator.</summary>
	static Text Label(string name, GameObject parent = null, Dictionary.UIText? key = null, bool active = true)
	{
		Text text = Node<Text>(name, parent, active);
		if (key != null)
		{
			text.gameObject.AddComponent<TextTranslator>().key = key.Value;
			text.text = new ENG().GetString(key.Value);
		}
		return text;
	}

	static void MainMenu()
	{
		Node<UILocalizator>("Localizator");
		MainMenuController menu = Node<MainMenuController>("MainMenu");
		Label("lblPlay", null, PLAY);
		Label("lblTopPlayers", null, TOP_PLAYERS);
		menu.money = Label("lblCoins");
		menu.highscore = Label("lblBest", null, BEST);
		menu.moreGamesBubble = Node("MoreGamesBubble");
		Node<TurnAndMove>("Coin");
		menu.loadingDialog = Node<UILoadingDialog>("LoadingDialog", null, false);
		menu.loadingDialog.message = Label("lblLoading", menu.loadingDialog.gameObject);
		menu.loadingDialog.closeButton = Node("btnClose", menu.loadingDialog.gameObject);
		menu.ratingDialog = Node<UIRatingDialog>("RatingDialog", null, false);
		Label("lblRateTheGame", menu.ratingDialog.gameObject, RATE_THE_GAME);
		menu.settings = Node("Settings", null, false);
		// OnSettingsClicked reads this CanvasGroup, so Settings needs one.
		menu.settings.AddComponent<CanvasGroup>();
		menu.musicToggle = Node<Toggle>("tglMusic", menu.settings);
		menu.gifts = Node("Gifts", null, false);
		menu.rewardClaimedDialog = Node<UIDialog>("RewardDialog", null, false);
		menu.rewardClaimedDialog.message = Label("lblReward", menu.rewardClaimedDialog.gameObject);
	}

	static void VehicleChoice()
	{
		Node<UILocalizator>("Localizator");
		VehicleSelectMenuController choice = Node<VehicleSelectMenuController>("VehicleChoice");
		choice.vehicles = PlayerVehicles.Select(name => Node(name)).ToArray();
		choice.vehicleName = Label("lblVehicle");
		Label("lblNext", null, NEXT);
	}

	/// <summary>A car kept as a prefab, with its "collider" child.</summary>
	static GameObject Car(string name, string tag)
	{
		GameObject car = Node(name);
		// The collider is a child, so CollisionDetector has to see its children's contacts. The
		// tag goes on the collider because CrashController and Overtakee compare the tag of the
		// collider they touch.
		BoxCollider box = Node<BoxCollider>("collider", car);
		box.tag = tag;
		// The box is 2 wide, 1 high and 4 long. Centring it 0.5 up puts its base at y 0.
		box.center = new Vector3(0, 0.5f, 0);
		box.size = new Vector3(2, 1, 4);
		car.AddComponent<CollisionDetector>();
		Engine.MakePrefab(car);
		return car;
	}

	static PlayerVehicleController PlayerCar(string name)
	{
		GameObject car = Car(name, PlayerVehicleController.TAG);
		car.transform.position = new Vector3(TrafficGenerator.LANES[2], 0, 0);
		car.AddComponent<CrashController>();
		car.AddComponent<Overtaker>();
		return car.AddComponent<PlayerVehicleController>();
	}

	static TrafficVehicleController TrafficCar(string name)
	{
		GameObject car = Car(name, TrafficVehicleController.TAG);
		// Overtakee sits on the collider child so its OnTriggerEnter gets the contacts with the
		// player's collider.
		car.transform.FindChild("collider").gameObject.AddComponent<Overtakee>();
		foreach (string wheel in new[] { "WFL", "WFR", "WBL", "WBR" })
			Node(wheel, car);
		return car.AddComponent<TrafficVehicleController>();
	}

	static void Run()
	{
		Node<UILocalizator>("Localizator");
		GameController game = Node<GameController>("GameController");
		Node<CameraController>("Camera");
		TerrainController road = Node<TerrainController>("Road");
		road.roadPieces = Enumerable.Range(0, 3).Select(i => Node("RoadPiece" + i, road.gameObject).transform).ToArray();
		// The pieces are laid end to end along z at 0, pieceLength and 2 * pieceLength.
		for (int i = 0; i < road.roadPieces.Length; i++)
			road.roadPieces[i].position = new Vector3(0, 0, i * road.pieceLength);
		Node<Text>("Speedometer").gameObject.AddComponent<SpeedometerController>();
		Node<TrafficGenerator>("Traffic").trafficPrefabs = new[] { TrafficCar("Sedan"), TrafficCar("Truck"), TrafficCar("Van") };
		AudioController audio = Node<AudioController>("Audio");
		audio.crash = Node<AudioSource>("CrashSound", audio.gameObject);
		audio.crash.clip = new AudioClip { name = "crash" };
		audio.music = Node<AudioSource>("Music", audio.gameObject);
		// The message label starts hidden. MessageController shows it for each overtake.
		Node<MessageController>("Messages").message = Label("lblMessage", null, null, false);

		game.lblMoney = Label("lblMoney");
		game.lblCloseCalls = Label("lblCloseCalls");
		game.lblCloseOvertakesMax = Label("lblHighscore");
		game.imageCrackedGlass = Node("CrackedGlass");
		game.gameLoading = Node("LoadingPanel", null, false);
		Label("lblLoading", game.gameLoading, LOADING);
		game.gameStartPanel = Node("StartPanel", null, false);
		Label("lblTapToStart", game.gameStartPanel, TAP_TO_START);
		game.gamePausedPanel = Node("PausedPanel", null, false);
		Label("lblGamePaused", game.gamePausedPanel, GAME_PAUSED);
		game.gameFinishedPanel = Node("FinishedPanel", null, false);
		game.lblGameOverMoney = Label("lblMoneyEarned", game.gameFinishedPanel);
		game.lblGameOverCloseCallsCount = Label("lblTotalCloseCalls", game.gameFinishedPanel);
		ResultPrinter result = game.gameFinishedPanel.AddComponent<ResultPrinter>();
		result.enemiesCrashed = Label("lblBest", game.gameFinishedPanel);
		result.coins = Label("lblCoins", game.gameFinishedPanel);
		// GameController.Start indexes this with SELECTED_VEHICLE_INDEX, so it follows the order
		// of PlayerVehicles.
		game.playerVehiclePrefabs = PlayerVehicles.Select(PlayerCar).ToArray();
	}
}
