using System;
using UnityEngine;

/// <summary>
/// Passes on the trigger contacts of the object's colliders, its children's included.
/// </summary>
public class CollisionDetector : MonoBehaviour
{
	public event Action<Collider> onCollisionEnterEvent;
	
	void OnTriggerEnter (Collider other)
	{
		if (onCollisionEnterEvent != null)
		{
			onCollisionEnterEvent (other);
		}
	}
}
