using System;
using UnityEngine;

/// <summary>
/// On the player's car: raises onOvertakeDone once for each traffic vehicle that the moving car
/// passes within closeDistanceX without touching it.
/// </summary>
public class Overtaker : MonoBehaviour
{
	public event Action onOvertakeDone;
	
	public float closeDistanceX = 3.5f;
	
	private PlayerVehicleController playerController;
	
	void Awake ()
	{
		playerController = GetComponent<PlayerVehicleController> ();
	}
	
	void Update ()
	{
		if (playerController.state != PlayerVehicleController.State.RESUMED)
		{
			return;
		}
		
		foreach (Overtakee overtakee in FindObjectsOfType<Overtakee> ())
		{
			Vector3 offset = transform.position - overtakee.transform.position;
			if (overtakee.passed || offset.z <= 0)
			{
				continue;
			}
			
			overtakee.passed = true;
			if (!overtakee.touched && Mathf.Abs (offset.x) < closeDistanceX && onOvertakeDone != null)
			{
				onOvertakeDone ();
			}
		}
	}
}
