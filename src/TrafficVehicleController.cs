/*
 * Drives one traffic car. Each frame, Update moves it along its local Z at currentSpeed, slides it
 * sideways during a lane switch, spins the wheels, and reports it to the TrafficGenerator once it
 * is too far behind or ahead of the player. In NORMAL state, FixedUpdate casts a ray ahead. On a
 * hit it tries one lane switch, left first and then right, each checked with side rays; otherwise
 * it copies the speed of the car in front. changeState sets the speed and target X for each state,
 * and reaching the target returns it to NORMAL with the saved speed.
 */
using UnityEngine;

public class TrafficVehicleController : MonoBehaviour {
	
	public enum State {
		PAUSED,
		NORMAL,
		SWITCHING_RIGHT,
		SWITCHING_LEFT
	}
	
	public static string TAG = "traffic_vehicle";
	
	[HideInInspector]
	public Transform playerTransform;
	[HideInInspector]
	public TrafficGenerator trafficGenerator;

	public bool TrafficVehiclesOvertakingEnabled = true;
	
	public float currentSpeed = 10;
	/// <summary>
	/// Cruise speed that changeState(NORMAL) restores after speed matching or a switch has changed
	/// currentSpeed; SetSpeed writes both values together.
	/// </summary>
	public float currentSpeedCpy = 10;
	
	public float detectionDistanceZ = 4;
	public float detectionDistanceX = 4;
	public State state;
	
	private int currentLane;
	private float switchingTargetX;
	private bool IsInOppositeDirection;

	private Transform vehicleCenter;
	private BoxCollider boxCollider;

	private float totalDetectionDistanceZ;
	private float totalDetectionDistanceX;
	private float totalDetectionDistanceXZ;
	
	private bool hitDetected;

	/// <summary>
	/// Set after one overtake, so a car switches lanes at most once until Reset clears it.
	/// </summary>
	private bool IsLaneAlreadySwitched;

	/// <summary>
	/// Forward speed used while switching; sideways motion is currentSpeed times
	/// switchingSideXFactor, which is 12 × 0.2 = 2.4 units per second.
	/// </summary>
	private int switchingSideSpeed = 12;
	private float switchingSideXFactor = 0.2f;

	private Transform wheelFL;
	private Transform wheelFR;
	
	private Transform wheelRL;
	private Transform wheelRR;
	
	void Awake() {
		// Needs a child named "collider" with a BoxCollider, and a CollisionDetector on this
		// object.
		boxCollider = transform.FindChild("collider").GetComponent<BoxCollider>();
		transform.GetComponent<CollisionDetector>().onCollisionEnterEvent += OnCollisionDetected;
		
		// set the center transform 
		GameObject ob = new GameObject("center");
		// Created at the collider's world-space center and parented to the car so it moves with
		// it; every detection ray starts here rather than at the pivot.
		ob.transform.position = boxCollider.bounds.center;
		ob.transform.parent = transform;
		vehicleCenter = ob.transform;
		
		totalDetectionDistanceZ = boxCollider.bounds.extents.z + detectionDistanceZ;
		totalDetectionDistanceX = boxCollider.bounds.extents.x + detectionDistanceX;
		// Example: extents z 2 and x 1 with both detection distances at 4 give Z 6, X 5 and a
		// diagonal XZ of √61 ≈ 7.81.
		totalDetectionDistanceXZ = Mathf.Sqrt (totalDetectionDistanceZ*totalDetectionDistanceZ + totalDetectionDistanceX*totalDetectionDistanceX);
		
		wheelFL = transform.FindChild ("WFL");
		wheelFR = transform.FindChild ("WFR");
		
		wheelRL = transform.FindChild ("WBL");
		wheelRR = transform.FindChild ("WBR");
	}
	
	public void SetSpeed(float speed) {
		currentSpeed = speed;
		currentSpeedCpy = speed;
	}
	
	void Start() {
		Reset ();
	}

	public void Reset() {
		tag = TAG;
		IsLaneAlreadySwitched = false;
		hitDetected = false;
		Overtakee overtakeeScript = boxCollider.GetComponent<Overtakee>();
		if (overtakeeScript != null) {
			overtakeeScript.Reset();		
		}
	}
	
	void Update() {
		if (state == State.PAUSED) {
			return;
		}
		
		UpdatePosition ();
		UpdateWheels ();
	}
	
	private void UpdatePosition() {
		
		float sideWardsOffset = 0;
		if (state == State.SWITCHING_RIGHT) {
			// If the car has passed the target, the offset is the negative overshoot, so it lands
			// exactly on the target; for example, target 3.5 and x 3.6 give −0.1.
			if (transform.position.x >= switchingTargetX) {
				sideWardsOffset = switchingTargetX - transform.position.x;
				changeState (State.NORMAL);
			} else {
				sideWardsOffset = currentSpeed * switchingSideXFactor * Time.deltaTime;
			}
		} else if (state == State.SWITCHING_LEFT) {
			if (transform.position.x <= switchingTargetX) {
				sideWardsOffset = switchingTargetX - transform.position.x;
				changeState (State.NORMAL);
			} else {
				sideWardsOffset = -currentSpeed * switchingSideXFactor * Time.deltaTime;
			}
		}
		
		// Translate works in local space, and opposite-direction cars are turned 180° about Y, so
		// negating the offset keeps the sideways motion in world X, matching switchingTargetX.
		transform.Translate (IsInOppositeDirection ? -sideWardsOffset : sideWardsOffset,
		                     0,
		                     currentSpeed * Time.deltaTime);
		
		if (playerTransform != null) {
			// if the traffic vehicle is too far behind the player
			if (playerTransform.position.z - transform.position.z > trafficGenerator.backRemovingDistance) {
				trafficGenerator.onVehicleRemoved(this);
			}
			
			if (transform.position.z > playerTransform.position.z + trafficGenerator.aheadRemovingDistance) {
				trafficGenerator.onVehicleRemoved(this);
			}
		}
	}
	private void UpdateWheels() {
		// Each frame, every wheel turns currentSpeed degrees about its local X axis.
		wheelFL.Rotate (currentSpeed, 0, 0, Space.Self);
		wheelFR.Rotate (currentSpeed, 0, 0, Space.Self);
		
		wheelRL.Rotate (currentSpeed, 0, 0, Space.Self);
		wheelRR.Rotate (currentSpeed, 0, 0, Space.Self);
	}
	
	void FixedUpdate() {
		
		if (state == State.PAUSED) {
			return;
		}
		
		DetectOtherVehicles();
	}
	
	private void DetectOtherVehicles() {
		
		// Detection is skipped during a switch; changeState(NORMAL) later clears hitDetected, so
		// the check starts fresh in the new lane.
		if (state != State.NORMAL) {
			return;		
		}
		
		int direction = IsInOppositeDirection ? -1 : 1;
		
		Debug.DrawRay(vehicleCenter.position, new Vector3(0, 0, direction)*totalDetectionDistanceZ, Color.green);
		
		// if something is in front of this vehicle
		RaycastHit hit;
		// The ray runs along world +Z, or along −Z for opposite cars, and reaches the collider's
		// half-length plus detectionDistanceZ.
		if (Physics.Raycast(vehicleCenter.position, new Vector3(0, 0, direction), out hit, totalDetectionDistanceZ)) {
			
			Log.i ("something is in front: " + hit.collider.name);
			
			// if there's already a hit dectected, just match speed
			if (hitDetected) {

				// After the first hit is handled, later frames only keep matching speed. The flag
				// clears only through changeState(NORMAL) or Reset. The speed is read from the
				// controller on the hit object's parent.
				if (hit.collider.tag == TAG) {
					currentSpeed = hit.transform.parent.GetComponent<TrafficVehicleController>().currentSpeed;
				}
				
				Log.i ("hit already detected");
				return;
			}
			
			if (TrafficVehiclesOvertakingEnabled) {
				
				// try overtaking on either side if this lane was not already switched
				if (!IsLaneAlreadySwitched) {

					// A successful side check sets the switching state and returns before
					// hitDetected is set.
					Log.i ("trying left");
					// check left side
					if (CheckLeftSide()) {
						Log.i ("going left");
						changeState(State.SWITCHING_LEFT);
						IsLaneAlreadySwitched = true;
						return;
					}
					
					Log.i ("left not safe");
					Log.i ("trying right");
					
					// if not possible, try on the right side
					if (CheckRightSide()) {
						Log.i ("going right");
						changeState(State.SWITCHING_RIGHT);
						IsLaneAlreadySwitched = true;
						return;
					}
					
					Log.i ("right not safe");
				}
				
				Log.i ("adjusting speed");
				
				// Reached when both sides are blocked or the one switch is used up.
				if (hit.collider.tag == TAG) {
					currentSpeed = hit.transform.parent.GetComponent<TrafficVehicleController>().currentSpeed;
				} else if (hit.collider.tag == PlayerVehicleController.TAG) {
					// If we ever got here, it would hit the player
					currentSpeed = 10;
				}
			}
			else {
				if (hit.collider.tag == TAG) {
					currentSpeed = hit.transform.parent.GetComponent<TrafficVehicleController>().currentSpeed;
				}
			}
			// Marks the obstacle as handled, so the next FixedUpdate takes the match-speed branch
			// above.
			hitDetected = true;
		}
		
	}
	
	private bool CheckLeftSide() {
		
		// Lane 0 is the leftmost index into TrafficGenerator.LANES, and 3 is the rightmost in
		// CheckRightSide.
		if (currentLane == 0) {
			Log.i ("lane is 0. not safe");
			return false;
		}
		
		int direction = IsInOppositeDirection ? -1 : 1;
		
		// Four rays fan out to the side: a half-width forward diagonal, a full-width forward
		// diagonal, a straight sideways ray of length X only, and a rear diagonal; any hit blocks
		// the switch. The X sign flips with direction. With X 5, Z 6 and direction 1, the first
		// ray points along (−2.5, 0, 6) normalized.
		if(Physics.Raycast(vehicleCenter.position, new Vector3(-totalDetectionDistanceX*0.5f*direction, 0, totalDetectionDistanceZ).normalized, totalDetectionDistanceXZ)) {
			return false;
		}
		
		if(Physics.Raycast(vehicleCenter.position, new Vector3(-totalDetectionDistanceX*direction, 0, totalDetectionDistanceZ).normalized, totalDetectionDistanceXZ)) {
			return false;
		}
		
		if(Physics.Raycast(vehicleCenter.position, new Vector3(-direction, 0, 0), totalDetectionDistanceX)) {
			return false;
		}
		
		if(Physics.Raycast(vehicleCenter.position, new Vector3(-totalDetectionDistanceX*direction, 0, -totalDetectionDistanceZ).normalized, totalDetectionDistanceXZ)) {
			return false;
		}
		
		return true;
	}
	
	private bool CheckRightSide() {
		
		if (currentLane == 3) {
			return false;
		}
		
		int direction = IsInOppositeDirection ? -1 : 1;
		
		// Mirror of CheckLeftSide on the positive-X side.
		if(Physics.Raycast(vehicleCenter.position, new Vector3(totalDetectionDistanceX*0.5f*direction, 0, totalDetectionDistanceZ).normalized, totalDetectionDistanceXZ)) {
			return false;
		}
		
		if(Physics.Raycast(vehicleCenter.position, new Vector3(totalDetectionDistanceX*direction, 0, totalDetectionDistanceZ).normalized, totalDetectionDistanceXZ)) {
			return false;
		}
		
		if(Physics.Raycast(vehicleCenter.position, new Vector3(direction, 0, 0), totalDetectionDistanceX)) {
			return false;
		}
		
		if(Physics.Raycast(vehicleCenter.position, new Vector3(totalDetectionDistanceX*direction, 0, -totalDetectionDistanceZ).normalized, totalDetectionDistanceXZ)) {
			return false;
		}
		
		return true;
	}
	
	private void OnCollisionDetected(Collider collider) {
		// Only an active object tagged as traffic removes this car; other contacts are ignored
		// here.
		if (collider.gameObject.tag == TAG && collider.gameObject.activeSelf) {
			trafficGenerator.onVehicleRemoved(this);
		}
	}
	
	/// <summary>
	/// Moves only X and stores the lane index; later switches compute their target from
	/// LANES[currentLane], so xPosition should match that lane.
	/// </summary>
	public void setLane(int lane, float xPosition) {
		Vector3 newPos = transform.position;
		newPos.x = xPosition;
		transform.position = newPos;
		currentLane = lane;
	}
	
	/// <summary>
	/// PAUSED only stores the state. A switch moves the lane index by one, clamped to LANES, and
	/// aims at that lane's X; for example, lane 1 switching left targets LANES[0].
	/// </summary>
	private void changeState(State state) {
		this.state = state;
		
		switch (this.state) {
		    case State.PAUSED: break;
		case State.NORMAL: 
			hitDetected = false;
			currentSpeed = currentSpeedCpy;
			break;
		case State.SWITCHING_LEFT:
			currentSpeed = switchingSideSpeed;
			currentLane = Mathf.Clamp(currentLane - 1, 0, TrafficGenerator.LANES.Length-1);
			switchingTargetX = TrafficGenerator.LANES[currentLane];
			break;
		case State.SWITCHING_RIGHT:
			currentSpeed = switchingSideSpeed;
			currentLane = Mathf.Clamp(currentLane + 1, 0, TrafficGenerator.LANES.Length-1);
			switchingTargetX = TrafficGenerator.LANES[currentLane];
			break;
		}
	}
	
	public void InitializeNormalDirection() {
		// Yaw 0 or 180; the flag flips the ray directions and the sign of the sideways offset.
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		IsInOppositeDirection = false;
	}
	
	public void InitializeOppositeDirection() {
		transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		IsInOppositeDirection = true;
	}
}
