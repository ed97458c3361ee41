/*
 * Ends the run on the first hit by a traffic vehicle. It subscribes to the sibling
 * CollisionDetector's enter event. On a collider tagged as traffic, it marks the player vehicle
 * crashed, plays the crash clip once and calls GameController.OnGameOver.
 */
using UnityEngine;

[RequireComponent (typeof (CollisionDetector))]
public class CrashController : MonoBehaviour
{	
	GameController gameController;
	PlayerVehicleController playerController;
	ParticleSystem explosion;
	public AudioController audioController;
	
	private bool isCollisionDetected;
	
	#region mono behaviour
	
	void Awake()
	{
		gameController = FindObjectOfType<GameController> ();
		playerController = GetComponent<PlayerVehicleController> ();
		
		audioController = FindObjectOfType<AudioController> (); 
	}
	
	// Use this for initialization
	void Start () 
	{
		isCollisionDetected = false;	
		GetComponent<CollisionDetector> ().onCollisionEnterEvent += OnCollisionDetected;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	#endregion
	
	
	private void OnCollisionDetected(Collider collider)
	{
		// Set after the first traffic hit, so later contacts are ignored and game over runs only
		// once.
		if(isCollisionDetected)
			return;
		
		if(collider.tag == TrafficVehicleController.TAG)
		{
			playerController.OnCrashed();
			
			audioController.crash.PlayOneShot(audioController.crash.clip);
				gameController.OnGameOver();
			isCollisionDetected = true;
		}
	}
}
