using UnityEngine;

/// <summary>
/// The player's car: speeds up to its top speed along +z and steers across the road with the
/// device tilt, between the outer lanes.
/// </summary>
public class PlayerVehicleController : MonoBehaviour
{
	public enum SteeringMode {
		ACCELEROMETER
	}
	
	public enum State {
		PAUSED,
		RESUMED
	}
	
	public static string TAG = "player_vehicle";
	
	public SteeringMode steeringMode;
	public State state;
	
	[HideInInspector]
	public SpeedometerController speedometer;
	
	public float topSpeed = 30;
	public float acceleration = 10;
	public float steeringSpeed = 20;
	
	[HideInInspector]
	public float currentSpeed;
	[HideInInspector]
	public float currentDistance;
	
	public void SetupCamera (CameraController cameraController)
	{
		cameraController.target = transform;
	}
	
	public void OnCrashed ()
	{
		currentSpeed = 0;
		state = State.PAUSED;
	}
	
	void Update ()
	{
		if (state != State.RESUMED)
		{
			return;
		}
		
		currentSpeed = Mathf.Min (topSpeed, currentSpeed + acceleration * Time.deltaTime);
		float distance = currentSpeed * Time.deltaTime;
		currentDistance += distance;
		
		Vector3 pos = transform.position;
		pos.z += distance;
		pos.x = Mathf.Clamp (pos.x + Input.acceleration.x * steeringSpeed * Time.deltaTime,
		                     TrafficGenerator.LANES [0], TrafficGenerator.LANES [TrafficGenerator.LANES.Length - 1]);
		transform.position = pos;
		
		speedometer.ShowSpeed (currentSpeed);
	}
}
