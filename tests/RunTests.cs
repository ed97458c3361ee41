/*
 * Tests of the run, scene 2, driven by Program.Run commands and by Engine.Frame. StartRun loads
 * and starts the run and caps generated traffic, by default at none; Car then places traffic cars
 * by hand and needs the fields StartRun sets. Results are read from positions, label texts, states
 * and, through Count, what was logged to standard error.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests : Host
{
	GameController game;
	PlayerVehicleController player;
	TrafficGenerator traffic;

	/// <summary>The run, started, with no traffic but what the test places.</summary>
	void StartRun(int maxVehicles = 0)
	{
		Engine.LoadScene(2);
		Do("frames 1", "click GameController OnGameStart");
		game = Find<GameController>();
		player = game.playerVehicleController;
		traffic = Find<TrafficGenerator>();
		traffic.maxVehicles = maxVehicles;
	}

	/// <summary>A traffic car set up as TrafficGenerator sets one.</summary>
	TrafficVehicleController Car(int lane, float z, float speed)
	{
		// Copies the first prefab; the lane index picks x from LANES, and setLane is given both
		// the index and that x.
		TrafficVehicleController car = Object.Instantiate(traffic.trafficPrefabs[0]);
		car.trafficGenerator = traffic;
		car.transform.position = new Vector3(0, 0, z);
		car.setLane(lane, TrafficGenerator.LANES[lane]);
		car.SetSpeed(speed);
		car.state = TrafficVehicleController.State.NORMAL;
		return car;
	}

	/// <summary>
	/// The argument is a regular expression counted over everything logged since the test began;
	/// Count("sound: crash") is 1 after one crash sound.
	/// </summary>
	int Count(string logged) => Regex.Matches(Log.ToString(), logged).Count;

	[Fact]
	public void RunStartJoinsTheChosenCarAndWaitsBehindTheStartPanel()
	{
		PrefsHelper.SetInt(GameController.PREFS_CLOSE_OVERTAKE, 4);
		// Index 2 must give the Roadster and the stored 4 the highscore label; before the start
		// click time stays stopped and the enter hand-off is answered once.
		VehicleSelectMenuController.SELECTED_VEHICLE_INDEX = 2;
		Engine.LoadScene(2);
		Do("frames 1");
		game = Find<GameController>();
		Assert.Equal("Roadster", game.playerVehicleController.name);
		Assert.Equal("HIGHSCORE: 4", TextOf("lblHighscore"));
		Assert.True(game.gameStartPanel.activeSelf && !game.gameLoading.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Count("answers OnGameEnterCallback"));
	}

	[Fact]
	public void StartDrivesAndSteersWithTheTiltWhileRoadAndCameraFollow()
	{
		StartRun();
		// A full right tilt held for 600 frames must bring the car to the last lane, LANES[3], at
		// speed 30; the money label is the distance over 10 as an int, so 257.9 gives $25.
		Do("tilt 1", "frames 600");
		Vector3 position = player.transform.position;
		Assert.True(position.z > 200);
		Assert.Equal(TrafficGenerator.LANES[3], position.x);
		Assert.Equal("30", TextOf("Speedometer"));
		Assert.Equal("$" + (int)player.currentDistance / 10, TextOf("lblMoney"));
		// The camera must trail 8 to 8.6 behind, and no road piece may lie more than 100 behind
		// the car.
		Assert.InRange(Find<CameraController>().transform.position.z, position.z - 8.6f, position.z - 8);
		Assert.All(Find<TerrainController>().roadPieces, piece => Assert.True(position.z - piece.position.z <= 100));
	}

	[Fact]
	public void TrafficAppearsAheadInTheLanesAndMoves()
	{
		StartRun(8);
		// Positions are kept so that one more frame shows which way each car moves.
		Do("frames 120");
		TrafficVehicleController[] cars = Object.FindObjectsOfType<TrafficVehicleController>();
		Assert.NotEmpty(cars);
		float[] z = cars.Select(car => car.transform.position.z).ToArray();
		Quaternion wheel = cars[0].transform.FindChild("WFL").rotation;
		Do("frames 1");
		for (int i = 0; i < cars.Length; i++)
		{
			float x = cars[i].transform.position.x;
			Assert.Contains(x, TrafficGenerator.LANES);
			Assert.True(z[i] > player.transform.position.z);
			// Cars left of the middle, x below 0, must move towards smaller z; the others must not
			// lose z.
			Assert.Equal(x < 0, cars[i].transform.position.z < z[i]);
		}
		// The first car's front-left wheel must have turned during that frame.
		Assert.NotEqual(wheel, cars[0].transform.FindChild("WFL").rotation);
	}

	[Fact]
	public void BlockedCarMovesOntoAClearLaneOrTakesTheSpeedAhead()
	{
		StartRun();
		// Lane 2 holds a slow car at 500 with a fast one 6 behind, which must move to lane 1 and
		// end NORMAL; in lane 0 the same pair at 300 has a car level with it in lane 1, so it must
		// slow to 5; in lane 1 a fast oncoming car at 406 behind a slow one at 400 must move to
		// lane 0.
		Car(2, 500, 5);
		TrafficVehicleController overtaking = Car(2, 494, 15);
		Car(0, 300, 5);
		TrafficVehicleController blocked = Car(0, 294, 15);
		Car(1, 294, 15);
		Car(1, 400, 5).InitializeOppositeDirection();
		TrafficVehicleController oncoming = Car(1, 406, 15);
		oncoming.InitializeOppositeDirection();
		// 100 steps of 0.02 s give two seconds of game time.
		for (int i = 0; i < 100; i++)
			Engine.Frame(0.02f);
		Assert.Equal(TrafficVehicleController.State.NORMAL, overtaking.state);
		Assert.Equal(TrafficGenerator.LANES[1], overtaking.transform.position.x, 4);
		Assert.Equal(5, blocked.currentSpeed);
		Assert.Equal(TrafficGenerator.LANES[0], oncoming.transform.position.x, 4);
	}

	[Fact]
	public void CarsFarBehindFarAheadOrTouchingLeaveTheRoad()
	{
		StartRun(4);
		// With spacing out of the way a car must appear every frame; each new one is moved to x
		// 4.5 at z 40, 60, 80 and 100, 20 apart, so none touch.
		traffic.spawnSpacing = float.MinValue;
		for (int i = 0; i < 4; i++)
		{
			Do("frames 1");
			Object.FindObjectsOfType<TrafficVehicleController>()[i].transform.position = new Vector3(4.5f, 0, 40 + 20 * i);
		}
		TrafficVehicleController[] cars = Object.FindObjectsOfType<TrafficVehicleController>();
		// No more cars are added; car 0 goes to z -30, car 1 to 250 and car 2 onto car 3, and
		// after one frame all four, both touching cars included, must be inactive.
		traffic.maxVehicles = 0;
		cars[0].transform.position = new Vector3(0, 0, -30);
		cars[1].transform.position = new Vector3(0, 0, 250);
		cars[2].transform.position = cars[3].transform.position;
		Do("frames 1");
		Assert.All(cars, car => Assert.False(car.gameObject.activeSelf));
	}

	[Fact]
	public void CloseOvertakeCountsOncePaysAndShowsTheMoney()
	{
		StartRun();
		// Two stopped cars side by side at z 100 in lanes 3 and 0; passing them must count one
		// close overtake and pay 36 above the distance money, and the message must clear within 60
		// more frames.
		Car(3, 100, 0);
		Car(0, 100, 0);
		Do("frames 300");
		Assert.Equal("CLOSE OVERTAKES: 1", TextOf("lblCloseCalls"));
		Assert.Equal("+$36", TextOf("lblMessage"));
		Assert.Equal("$" + ((int)player.currentDistance / 10 + 36), TextOf("lblMoney"));
		Do("frames 60");
		Assert.Null(TextOf("lblMessage"));
	}

	[Fact]
	public void CrashStopsTheCarThenEndsTheRunAndKeepsTheMoney()
	{
		PrefsHelper.SetInt(GameController.PREFS_CLOSE_OVERTAKE, 5);
		PrefsHelper.AddMoney(100);
		StartRun();
		// A stopped car at z 30 in lane 2 must cause a crash; after 180 frames the car is at rest
		// behind cracked glass with no finish panel yet, and the money read then must match the
		// final result.
		Car(2, 30, 0);
		Do("frames 180");
		Assert.Equal(0, player.currentSpeed);
		Assert.True(game.imageCrackedGlass.activeSelf && !game.gameFinishedPanel.activeSelf);
		int money = (int)player.currentDistance / 10;
		Do("frames 60");
		Assert.Equal(0, Time.timeScale);
		// Time stops, one crash sound is logged, the stored best of 5 stays, the coin label adds
		// the earlier 100, and this first crash passes no ad break.
		Assert.Equal(1, Count("sound: crash"));
		Assert.Equal("MONEY EARNED: $" + money, TextOf("lblMoneyEarned"));
		Assert.Equal("TOTAL CLOSE CALLS: 0", TextOf("lblTotalCloseCalls"));
		Assert.Equal("HIGHSCORE: 5", TextOf("lblBest"));
		Assert.Equal("$" + (100 + money), TextOf("lblCoins"));
		Assert.Equal(0, Count("OnGameBreakCallback"));
	}

	[Fact]
	public void SecondCrashPassesTheAdBreakAndABetterRunRaisesTheBest()
	{
		// One earlier crash makes this the second, which must pass one ad break; the close pass on
		// the lane-3 car at 60 before hitting the lane-2 car at 150 lifts the best from nothing
		// stored to 1.
		GameController.CRASH_COUNT = 1;
		StartRun();
		Car(3, 60, 0);
		Car(2, 150, 0);
		Do("frames 480");
		Assert.Equal(1, Count("answers OnGameBreakCallback"));
		Assert.True(game.gameFinishedPanel.activeSelf && !game.gameLoading.activeSelf);
		Assert.Equal("HIGHSCORE: 1", TextOf("lblBest"));
	}

	[Fact]
	public void EscapePausesEverythingUntilResumed()
	{
		StartRun();
		// Escape is read on the next frame, and the position taken after it must not change
		// through 30 paused frames.
		Do("frames 30", "key Escape", "frames 1");
		float z = player.transform.position.z;
		Do("frames 30");
		Assert.True(game.gamePausedPanel.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(z, player.transform.position.z);
		Assert.Equal(TrafficGenerator.State.PAUSED, traffic.state);
		Do("click GameController OnResumeClicked", "frames 30");
		Assert.False(game.gamePausedPanel.activeSelf);
		Assert.True(player.transform.position.z > z);
	}

	[Fact]
	public void QuitPassesTheExitHandOffAfterAnOddNumberOfCrashes()
	{
		StartRun();
		// Restart must load scene 2 again, so it is printed twice.
		Do("click GameController OnRestartClicked", "frames 1");
		Assert.Equal(2, Regex.Matches(Out.ToString(), "scene 2").Count);
		// With an odd crash count, quitting must answer the exit hand-off once and return to the
		// menu; with an even count the second quit adds no answer, so Log still holds one.
		GameController.CRASH_COUNT = 1;
		Do("frames 1", "click GameController OnQuitClicked", "frames 1");
		Assert.Equal(1, Count("answers OnGameExitCallback"));
		Assert.EndsWith("scene 0\n", Out.ToString());
		StartRun();
		GameController.CRASH_COUNT = 2;
		Do("click GameController OnQuitClicked", "frames 1");
		Assert.Equal(1, Count("answers OnGameExitCallback"));
		Assert.EndsWith("scene 0\n", Out.ToString());
	}
}
