using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes, built in code as Unity's scene files would hold them, with blank
/// placeholder objects for the art, panels and labels.
/// </summary>
public static class Scenes
{
	public static readonly string[] PlayerVehicles = { "Coupe", "Pickup", "Roadster" };

	public static void Register()
	{
		Engine.scenes = new System.Action[] { MainMenu, VehicleChoice, Run };
	}

	static GameObject Node(string name, GameObject parent = null, bool active = true)
	{
		GameObject node = new GameObject(name);
		node.transform.parent = parent?.transform;
		node.SetActive(active);
		return node;
	}

	static T Node<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Node(name, parent, active).AddComponent<T>();
	}

	/// <summary>A label; one with a key holds its English text, as the scene file does, and is
	/// translated by TextTranslator.</summary>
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
		Label("lblPlay", null, Dictionary.UIText.PLAY);
		Label("lblTopPlayers", null, Dictionary.UIText.TOP_PLAYERS);
		Label("lblMoreGames", null, Dictionary.UIText.MORE_GAMES);
		Label("lblSettings", null, Dictionary.UIText.SETTINGS);
		Label("lblGifts", null, Dictionary.UIText.GIFTS);
		menu.money = Label("lblCoins");
		menu.highscore = Label("lblBest", null, Dictionary.UIText.BEST);
		menu.moreGamesBubble = Node("MoreGamesBubble");
		Node<TurnAndMove>("Coin");

		menu.loadingDialog = Node<UILoadingDialog>("LoadingDialog", null, false);
		menu.loadingDialog.message = Label("lblLoading", menu.loadingDialog.gameObject);
		menu.loadingDialog.closeButton = Node("btnClose", menu.loadingDialog.gameObject);

		menu.ratingDialog = Node<UIRatingDialog>("RatingDialog", null, false);
		Label("lblHavingFun", menu.ratingDialog.gameObject, Dictionary.UIText.HAVING_FUN);
		Label("lblRateTheGame", menu.ratingDialog.gameObject, Dictionary.UIText.RATE_THE_GAME);

		menu.settings = Node("Settings", null, false);
		menu.settings.AddComponent<CanvasGroup>();
		menu.musicToggle = Node<Toggle>("tglMusic", menu.settings);
		Label("lblMusic", menu.settings, Dictionary.UIText.MUSIC);

		menu.gifts = Node("Gifts", null, false);
		Label("lblVideo", menu.gifts, Dictionary.UIText.VIDEO);

		menu.rewardClaimedDialog = Node<UIDialog>("RewardDialog", null, false);
		menu.rewardClaimedDialog.message = Label("lblReward", menu.rewardClaimedDialog.gameObject);
	}

	static void VehicleChoice()
	{
		Node<UILocalizator>("Localizator");
		VehicleSelectMenuController choice = Node<VehicleSelectMenuController>("VehicleChoice");
		choice.vehicles = PlayerVehicles.Select(name => Node(name)).ToArray();
		choice.vehicleName = Label("lblVehicle");
		Label("lblBack", null, Dictionary.UIText.BACK);
		Label("lblNext", null, Dictionary.UIText.NEXT);
		Label("lblPlay", null, Dictionary.UIText.PLAY);
	}

	static BoxCollider Collider(GameObject car, string tag)
	{
		BoxCollider box = Node<BoxCollider>("collider", car);
		box.tag = tag;
		box.center = new Vector3(0, 0.5f, 0);
		box.size = new Vector3(2, 1, 4);
		return box;
	}

	static PlayerVehicleController PlayerCar(string name)
	{
		GameObject car = Node(name);
		car.transform.position = new Vector3(TrafficGenerator.LANES[2], 0, 0);
		PlayerVehicleController player = car.AddComponent<PlayerVehicleController>();
		car.AddComponent<CollisionDetector>();
		car.AddComponent<CrashController>();
		car.AddComponent<Overtaker>();
		Collider(car, PlayerVehicleController.TAG);
		Engine.MakePrefab(car);
		return player;
	}

	static TrafficVehicleController TrafficCar(string name)
	{
		GameObject car = Node(name);
		TrafficVehicleController traffic = car.AddComponent<TrafficVehicleController>();
		car.AddComponent<CollisionDetector>();
		Collider(car, TrafficVehicleController.TAG).gameObject.AddComponent<Overtakee>();
		foreach (string wheel in new[] { "WFL", "WFR", "WBL", "WBR" })
			Node(wheel, car);
		Engine.MakePrefab(car);
		return traffic;
	}

	static void Run()
	{
		Node<UILocalizator>("Localizator");
		GameController game = Node<GameController>("GameController");
		Node<CameraController>("Camera");
		TerrainController road = Node<TerrainController>("Road");
		road.roadPieces = Enumerable.Range(0, 3).Select(i => Node("RoadPiece" + i, road.gameObject).transform).ToArray();
		for (int i = 0; i < road.roadPieces.Length; i++)
			road.roadPieces[i].position = new Vector3(0, 0, i * road.pieceLength);
		Node<Text>("Speedometer").gameObject.AddComponent<SpeedometerController>();
		Node<TrafficGenerator>("Traffic").trafficPrefabs = new[] { TrafficCar("Sedan"), TrafficCar("Truck"), TrafficCar("Van") };
		AudioController audio = Node<AudioController>("Audio");
		audio.crash = Node<AudioSource>("CrashSound", audio.gameObject);
		audio.crash.clip = new AudioClip { name = "crash" };
		audio.music = Node<AudioSource>("Music", audio.gameObject);
		MessageController messages = Node<MessageController>("Messages");
		messages.message = Label("lblMessage", messages.gameObject, null, false);

		game.lblMoney = Label("lblMoney");
		game.lblCloseCalls = Label("lblCloseCalls");
		game.lblCloseOvertakesMax = Label("lblHighscore");
		game.imageCrackedGlass = Node("CrackedGlass");
		game.gameLoading = Node("LoadingPanel", null, false);
		Label("lblLoading", game.gameLoading, Dictionary.UIText.LOADING);
		game.gameStartPanel = Node("StartPanel", null, false);
		Label("lblTapToStart", game.gameStartPanel, Dictionary.UIText.TAP_TO_START);
		game.gamePausedPanel = Node("PausedPanel", null, false);
		Label("lblGamePaused", game.gamePausedPanel, Dictionary.UIText.GAME_PAUSED);
		game.gameFinishedPanel = Node("FinishedPanel", null, false);
		Label("lblGameOver", game.gameFinishedPanel, Dictionary.UIText.GAME_OVER);
		game.lblGameOverMoney = Label("lblMoneyEarned", game.gameFinishedPanel);
		game.lblGameOverCloseCallsCount = Label("lblTotalCloseCalls", game.gameFinishedPanel);
		ResultPrinter result = game.gameFinishedPanel.AddComponent<ResultPrinter>();
		result.enemiesCrashed = Label("lblBest", game.gameFinishedPanel);
		result.coins = Label("lblCoins", game.gameFinishedPanel);

		game.playerVehiclePrefabs = PlayerVehicles.Select(PlayerCar).ToArray();
	}
}
