using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps traffic on the road ahead of the player. Removed vehicles are hidden and reused.
/// </summary>
public class TrafficGenerator : MonoBehaviour
{
	public enum State {
		PAUSED,
		RESUMED
	}
	
	/// <summary>
	/// The x of the four lanes from left to right; the two left lanes carry oncoming traffic.
	/// </summary>
	public static float[] LANES = { -4.5f, -1.5f, 1.5f, 4.5f };
	
	public State state;
	
	[HideInInspector]
	public Transform playerTransform;
	
	public TrafficVehicleController[] trafficPrefabs;
	
	public int maxVehicles = 8;
	public float spawnDistance = 120;
	public float spawnSpacing = 25;
	public float backRemovingDistance = 20;
	public float aheadRemovingDistance = 200;
	
	private List<TrafficVehicleController> vehicles = new List<TrafficVehicleController> ();
	private List<TrafficVehicleController> removedVehicles = new List<TrafficVehicleController> ();
	private float lastSpawnZ = float.MinValue;
	
	void Update ()
	{
		if (state != State.RESUMED)
		{
			return;
		}
		
		float z = playerTransform.position.z + spawnDistance;
		if (vehicles.Count >= maxVehicles || z - lastSpawnZ < spawnSpacing)
		{
			return;
		}
		lastSpawnZ = z;
		
		TrafficVehicleController vehicle;
		if (removedVehicles.Count > 0)
		{
			vehicle = removedVehicles [0];
			removedVehicles.RemoveAt (0);
			vehicle.gameObject.SetActive (true);
			vehicle.Reset ();
		}
		else
		{
			vehicle = Instantiate (trafficPrefabs [Random.Range (0, trafficPrefabs.Length)]);
		}
		vehicles.Add (vehicle);
		
		int lane = Random.Range (0, LANES.Length);
		vehicle.trafficGenerator = this;
		vehicle.playerTransform = playerTransform;
		vehicle.transform.position = new Vector3 (0, 0, z);
		vehicle.setLane (lane, LANES [lane]);
		
		// Oncoming traffic keeps its lane.
		bool oncoming = lane < 2;
		vehicle.TrafficVehiclesOvertakingEnabled = !oncoming;
		if (oncoming)
		{
			vehicle.InitializeOppositeDirection ();
		}
		else
		{
			vehicle.InitializeNormalDirection ();
		}
		vehicle.SetSpeed (Random.Range (10f, 20f));
		vehicle.state = TrafficVehicleController.State.NORMAL;
	}
	
	public void onVehicleRemoved (TrafficVehicleController vehicle)
	{
		if (!vehicles.Remove (vehicle))
		{
			return;
		}
		vehicle.gameObject.SetActive (false);
		removedVehicles.Add (vehicle);
	}
}
