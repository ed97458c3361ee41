using UnityEngine;

/// <summary>
/// Moves each road piece that the tracked car has left behind to the front of the road.
/// </summary>
public class TerrainController : MonoBehaviour
{
	public enum State {
		PAUSED,
		RESUMED
	}
	
	public State state;
	
	[HideInInspector]
	public Transform trackerTransform;
	
	/// <summary>
	/// Placed one after another along +z, pieceLength apart.
	/// </summary>
	public Transform[] roadPieces;
	public float pieceLength = 100;
	
	void Update ()
	{
		if (state != State.RESUMED)
		{
			return;
		}
		
		foreach (Transform piece in roadPieces)
		{
			if (trackerTransform.position.z - piece.position.z > pieceLength)
			{
				piece.Translate (0, 0, pieceLength * roadPieces.Length);
			}
		}
	}
}
