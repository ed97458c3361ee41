using UnityEngine;

/// <summary>
/// Sits on a traffic vehicle's collider and remembers whether the player has passed or touched it.
/// </summary>
public class Overtakee : MonoBehaviour
{
	[HideInInspector]
	public bool passed;
	[HideInInspector]
	public bool touched;
	
	public void Reset ()
	{
		passed = false;
		touched = false;
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == PlayerVehicleController.TAG)
		{
			touched = true;
		}
	}
}
