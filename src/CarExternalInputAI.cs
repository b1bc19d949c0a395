/*
 * Drives a car around a loop of waypoints by filling m_CarControl inputs every frame. Awake starts
 * GetWaypoints, which waits half a second, picks a container by lane and a random draw, and fills
 * waypoints; Update does nothing until that array exists. Each frame, NavigateTowardsWaypoint sets
 * steer, throttle and brake targets, and AvoidObstacles adjusts them. CheckIfStuck then puts the
 * car back at the previous waypoint when no progress was made, and ApplyInput hands the targets
 * over. pointCount feeds both the stuck test and the position score.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CarExternalInputAI : CarExternalInput
{
	public CarSettings settingsM;
	
	/// <summary>
	/// This is a progress score of 3/distance + pointCount*10. For example, 4 waypoints reached and
	/// 6 units from the next gives 40.5.
	/// </summary>
	public double position;
	/// <summary>
	/// Holds pointCount as it was at the previous stuck check.
	/// </summary>
	public double oldPointCount;
	public Vector3  RelativeWaypointPosition;
	
	public bool printPosition;
	
	/// <summary>
	/// Counts every waypoint reached and never wraps, unlike currentWaypoint.
	/// </summary>
	public int pointCount;
	public bool reduceClimbb;
	
	//movement
	public int turn;
	public int randomWaypoint = 11;
	public float steerSpeed = 4.0f;
	/// <summary>
	/// Maximum change per second of motorInput toward the target throttle.
	/// </summary>
	public float throttleSpeed = 3.0f;
	private float m_targetSteer;
	private float m_targetThrottle;
	private float m_targetBrake;
	private int m_targetGear;
	private float m_targetFire;
	private float m_nextThrottleTime;
	
	//check if stuck	
	float respawnRate = 4;
	/// <summary>
	/// Reset on enable and in Awake, so a freshly enabled car gets a full respawnRate of seconds
	/// before the first check.
	/// </summary>
	private float nextStuckCheck ;
	
	//waypoints
	public Transform m_Car;
	public GameObject waypointContainer;
	 Transform[] waypoints;
	int currentWaypoint = 0;
	/// <summary>
	/// Start overwrites this with Random.Range(15, 25), an integer from 15 to 24.
	/// </summary>
	public int wayPointDistThreshold = 20;
	
	//avoid obstacles
	public int rayCastDistance = 10;

	public bool ShowGizmos;
	public Transform Front;
	
	//ChallengeCar
	public GUITexture NextWayPointGraphic;
	
	//HitNRun wheel
	public float speed = 5.0f;
	public bool isRight = true;
	
	public virtual void OnEnable ()
	{
		nextStuckCheck = Time.time + respawnRate;
	}
	
	public override void Awake()
	{
		base.Awake();
		
		// NavigateTowardsWaypoint switches this settings object's tc flag on and off.
		settingsM = (CarSettings)transform.root.GetComponent(typeof(CarSettings));
		
		nextStuckCheck = Time.time + respawnRate;
	
		StartCoroutine(GetWaypoints());
	}
	
	public virtual void Start()
	{
	//Waypoint distance
	wayPointDistThreshold = Random.Range(15, 25);
	
	// Stuck recovery moves and rotates the whole root, not just this object.
	m_Car = this.transform.root;
	
	}
	
	public virtual void Update()
	{
		// No driving until GetWaypoints has filled the waypoints.
		if(waypoints == null)
		return;
		NavigateTowardsWaypoint();
		AvoidObstacles();
		CheckIfStuck();
		ApplyInput();
	}
	
	//GetWaypoints
	public virtual IEnumerator GetWaypoints ()
	{
		yield return new WaitForSeconds (.5f);
		
		// The integer Random.Range excludes its upper bound, so rand is 0 or 1.
		var  rand = Random.Range(0, 2);
		
		//laneChange
		if(isRight){
			if(rand == 0)
				waypointContainer = GameObject.Find("WaypointsRight0");
			else
				waypointContainer = GameObject.Find("WaypointsRight");
				} 
		
		else {
			if(rand == 0)
				waypointContainer = GameObject.Find("WaypointsLeft0");
			else
				waypointContainer = GameObject.Find("WaypointsLeft0");
		}
		
				
		// GetComponentsInChildren also returns the container's own transform, hence the length
		// minus one and the skip below. A container with 8 children returns 9 entries and yields
		// an array of 8, in the order returned.
		var potentialWaypoints  = waypointContainer.GetComponentsInChildren(typeof(Transform));
		
		waypoints = new Transform[potentialWaypoints.Length - 1];
		
		var  wpCount  = 0;
		
		for(int i = 0; i < potentialWaypoints.Length; i++)
		{
			if(potentialWaypoints[i] != waypointContainer.transform)
			{
				waypoints[wpCount] = (Transform)potentialWaypoints[i];
				wpCount++;
			}
		}
	}
	
	//Chal car check if stuck
	public virtual void CheckIfStuck()
	{
		// Every respawnRate seconds, the car counts as stuck when pointCount has not risen by at
		// least 1 since the previous check.
		if(Time.time > nextStuckCheck)
		{
			nextStuckCheck = Time.time + respawnRate;
			
			if((pointCount - oldPointCount) < 1)
			{
				// Recovery stops all motion, clears pitch and roll, places the car at the previous
				// waypoint facing the current one, and lifts it 0.3 units.
				m_Car.rigidbody.velocity = Vector3.zero;
				m_Car.rigidbody.angularVelocity = Vector3.zero;
				Vector3 angles = m_Car.transform.localEulerAngles;
				angles.x = 0;
				m_Car.transform.localEulerAngles = angles;
				angles = m_Car.transform.localEulerAngles;
				angles.z = 0;
				m_Car.transform.localEulerAngles = angles;
				
				m_Car.position = getLastWaypoint();
				m_Car.LookAt(getNextWaypoint());
				
				Vector3 carPosition = m_Car.position;
				carPosition.y = carPosition.y + 0.3f ;
				m_Car.position = carPosition;
				
			}
			oldPointCount = pointCount;
		}
	}
	
	
	//helper for next waypoint
	public virtual Transform getNextWaypoint()
	{
		return waypoints[currentWaypoint];
	}
	
	//helper for prev waypoint
	public virtual Vector3 getLastWaypoint()
	{
		// At index 0, the previous waypoint wraps to the last one in the loop.
		if((currentWaypoint - 1) < 0)
		{
			return waypoints[waypoints.Length - 1].transform.position;
		}
		else
			return waypoints[currentWaypoint - 1].transform.position;
	}
	
	//Navigate
	public virtual void NavigateTowardsWaypoint()
	{		
		//relative position to next Waypoint.
		var  targetWaypoint  = waypoints[currentWaypoint];
		// The target is flattened to the car's height, so in local space x is sideways and z is
		// forward. The steer value is x over distance, in the range -1 to 1.
		RelativeWaypointPosition = transform.InverseTransformPoint( new Vector3( targetWaypoint.transform.position.x, 
																				transform.position.y,
																				targetWaypoint.transform.position.z ) );

		// calculate the steering (using the horizontal component of inverseTransformPoint)
		m_targetSteer = RelativeWaypointPosition.x /RelativeWaypointPosition.magnitude;
		
		//Throttle acording to steering angle
		if(Mathf.Abs(m_targetSteer) < 0.7f)
		{
		// Throttle is the forward share minus the steer size, capped at 0.95. For a target at
		// local (3,0,4), the magnitude is 5, steer is 0.6 and throttle is 0.8 - 0.6 = 0.2; steer
		// of 0.7 or more gives 0.1 instead.
		m_targetThrottle = RelativeWaypointPosition.z / RelativeWaypointPosition.magnitude - Mathf.Abs(m_targetSteer);
		if(m_targetThrottle > 0.95f )
		m_targetThrottle = 0.95f;
		}
		
		else
		{
			m_targetThrottle = 0.1f;
		}
		
		
		//hight turns
		if(m_targetThrottle < 0)
		{
		
		// A negative throttle means the target lies well behind. For (-3,0,-4), throttle is -0.8 -
		// 0.6 = -1.4, so tc turns off, brake 0.9 with full throttle is applied, and steer snaps to
		// -1.
		settingsM.tc = false;
		
		
		m_targetBrake = 0.9f;
		m_targetThrottle = 1;
		
		if(m_targetSteer < 0)
		m_targetSteer = -1;
		else
		m_targetSteer = 1;
		}
		
		
		// Otherwise brake and traction control are cleared.
		else
		{
		// Any non-negative throttle releases the brake and turns tc back on.
		m_targetBrake = 0;
		settingsM.tc = true;
		}
		
		
		//waypoint position penalty
		var distToWaypoint  = RelativeWaypointPosition.magnitude;
		// The division is floating point, so a distance of exactly 0 gives infinity rather than an
		// exception.
		position = (3/(distToWaypoint))  + pointCount * 10;
		
		
		// Reaching the threshold advances the index, wrapping to 0 after the last waypoint, while
		// pointCount keeps growing.
		if(RelativeWaypointPosition.magnitude < wayPointDistThreshold)
		{
			currentWaypoint++;
			pointCount++;
			if(currentWaypoint >= waypoints.Length)
				currentWaypoint = 0;	
		}	
	}
	
	//Movement
	public virtual void ApplyInput()
	{		
		// Gear, fire and handbrake are constants; only motorInput is eased, for example by 0.05
		// per frame at throttleSpeed 3 and 60 frames per second.
		m_targetGear = 1;
		
		m_CarControl.motorInput = Mathf.MoveTowards (m_CarControl.motorInput, m_targetThrottle, throttleSpeed * Time.deltaTime);
		m_CarControl.brakeInput = m_targetBrake;
		m_CarControl.gearInput = m_targetGear;
		m_CarControl.fireInput = 1;
		m_CarControl.steerInput = m_targetSteer;
		m_CarControl.handbrakeInput = 0;
	}
	
	//challengeCar GUI spotter
	public virtual void ShowHud()
	
	{
		// Moves the graphic to the current waypoint's screen position, offset by 32 pixels on both
		// axes.
		Vector2 FinishPos = Camera.main.WorldToScreenPoint(this.waypoints[currentWaypoint].position);
		Rect inset = NextWayPointGraphic.pixelInset;
		inset.y  = FinishPos.y - 32;
		NextWayPointGraphic.pixelInset = inset;
		inset = NextWayPointGraphic.pixelInset;
		inset.x  = FinishPos.x - 32;
		NextWayPointGraphic.pixelInset = inset;
		
}
	
	
	//raycast for avoiding crashes
	public virtual void AvoidObstacles()
	{	
		// The vector named left points straight ahead at a third of the length; the other two
		// point 45 degrees to each side at full length.
		var  left  = Front.TransformDirection(Vector3.forward) * rayCastDistance / 3;
		var  avoidLeft  = Front.TransformDirection(new Vector3(-0.5f, 0, 0.5f)) * rayCastDistance;
		var  avoidRight  = Front.TransformDirection(new Vector3(0.5f, 0, 0.5f)) * rayCastDistance;
		
		if(ShowGizmos)
		{
			Debug.DrawRay(Front.position, left, Color.green);
			Debug.DrawRay(Front.position, avoidRight, Color.blue);
			Debug.DrawRay(Front.position, avoidLeft, Color.red);	
		}
		
		
		RaycastHit rayTarget;
		
	 if (Physics.Raycast(Front.position, avoidRight, out rayTarget, rayCastDistance))
	{	
		// A hit on the right ray steers left in proportion to closeness. With length 10 and a hit
		// at 4, the offset is -(6/10) = -0.6.
		onObstacleDetect(-((rayCastDistance - rayTarget.distance) / rayCastDistance));
		}
		
	if(Physics.Raycast(Front.position, avoidLeft, out rayTarget, rayCastDistance))
	{
		onObstacleDetect(((rayCastDistance - rayTarget.distance) / rayCastDistance));
	
		}
	
	// rayCastDistance / 5 is integer division, so 10 gives a 2-unit check. A hit at 1 sets
	// throttle to -(9/10) = -0.9.
	if(Physics.Raycast(Front.position, left, out rayTarget, rayCastDistance / 5))
	{
		m_targetThrottle = -((rayCastDistance - rayTarget.distance) / rayCastDistance);
		
		}
		
		
	
}
	
	
	public virtual void onObstacleDetect(double x)
	{
	// Averages the current steer with the offset. A steer of 0.4 with an offset of -0.6 gives
	// -0.1.
	m_targetSteer = (float)((m_targetSteer + x) / 2);
	}
	
	
	
}
