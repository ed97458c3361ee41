using UnityEngine;

/// <summary>
/// Follows the car that PlayerVehicleController.SetupCamera hands it, at a fixed offset.
/// </summary>
public class CameraController : MonoBehaviour
{
	public enum State {
		PAUSED,
		RESUMED
	}
	
	public State state;
	
	[HideInInspector]
	public Transform target;
	
	public Vector3 offset = new Vector3 (0, 3, -8);
	
	void Update ()
	{
		if (state == State.RESUMED && target != null)
		{
			transform.position = target.position + offset;
		}
	}
}
