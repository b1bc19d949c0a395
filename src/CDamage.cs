/*
 * Tracks a car's health and reacts to what it hits: mines and missiles push it upward and shrink
 * its health bar, and a boundary hit sends it back to the start. When the bar or health drops
 * below zero, Out spawns an explosion, asks the CarRespawn object to respawn the car, passes its
 * gems to the attacker and disables the car. OutToStart and Out detach three marker objects before
 * disabling, and OnEnable reattaches them.
 */
using UnityEngine;

[System.Serializable]
public class CDamage : MonoBehaviour {
	
	/// <summary>
	/// Start replaces any Inspector value with the CarSettings on the root object.
	/// </summary>
	public CarSettings settings;
	public CarGemPickUp carGems;
	
	public  GameObject gemPickupGO;
	public  GameObject resetButton;
	
	public GameObject Gui3d;
	public GameObject healthBarGO;
	public Transform healthBar;
	GameObject carRespawn;
	public CarCustomization carCustom;
	
	public GameObject pointDisplay;
	public GameObject buggyMesh;
	public Transform startPosition;
	
	public GameObject prefabBuggyExplosion;
	public GameObject playerPosition;
	public GameObject pointDisplayOutline;
	/// <summary>
	/// The bar's x scale is health divided by totalHealth, so 30 of 100 gives 0.3; both out paths
	/// reset health to totalHealth.
	/// </summary>
	public double health;
	public double totalHealth;
	
	public virtual void Start () {
	
	// The gem counter lives on a separate object; Out reads its count and then clears it.
	carGems = (CarGemPickUp)gemPickupGO.GetComponent(typeof(CarGemPickUp));
	settings = (CarSettings)transform.root.GetComponent(typeof(CarSettings));
	
	//HUD
	if(settings.isPlayer)
	{
	// Only player cars hide Gui3d and look up the shared health bar by name, and healthBar is
	// assigned only here.
	Gui3d.SetActiveRecursively(false);	
	
	healthBarGO = GameObject.Find("HealthBarMain");
	
	healthBar = healthBarGO.transform;
	}
	
	
	//Respawn module gameLogic
	carRespawn = GameObject.Find("CarRespawn");
	
	
	// respawn after explosion
	carCustom = (CarCustomization)GetComponent("CarCustomization");
	
	// The point display stays hidden until Out shows it.
	pointDisplay.SetActive(false);
	
	}
	
	//Re-init after respawn
	public virtual void OnEnable () {
	 // This runs every time the object is enabled, including once before Start. It reparents the
	 // markers that the out paths detached so they follow the car again.
	 playerPosition.transform.parent = transform;
	 pointDisplay.transform.parent = transform;
	 pointDisplayOutline.transform.parent = transform;
	 pointDisplay.SetActive(false);
	 
 	 }
 	 //Mine collision
	public virtual void OnCollisionEnter (Collision collision) {
	
	
	
	// A mine lowers the bar's scale directly rather than health. From full scale, 1 becomes 0.45
	// and then -0.1, so the second mine triggers Out.
	if (collision.collider.gameObject.tag == "Mine")
	{
	rigidbody.AddForce(Vector3.up*222222);
	//destroy mine
	collision.collider.gameObject.BroadcastMessage("Kill");
	
	//damage amount
	Vector3 mineScale = healthBar.transform.localScale;
	mineScale.x = healthBar.transform.localScale.x - 0.55f ;
	healthBar.transform.localScale = mineScale;
	
		//Out Check
		if(healthBar.transform.localScale.x < 0)
		{
			// The mine's owner is passed to Out and receives this car's gems.
			Mine mineLogic = (Mine)collision.collider.gameObject.GetComponent("Mine");
			Out(mineLogic.owner);
		}
	}
	
	if(collision.collider.gameObject.tag == "Missile")
	{
	// The collision is ignored when the missile's owner root is this car.
	Missile missileLogic = (Missile)collision.collider.gameObject.GetComponent("Missile");
	
	//If its your weapon - return
	if(missileLogic.owner.transform.root.gameObject == this.gameObject)
	return;
	
	//explode
	rigidbody.AddForce(Vector3.up*111111);
	
	//-damage
	health -= missileLogic.damage;
	
	//HUD
	var percentage = health / totalHealth;
	// The bar follows health as doubles. For example, health 100 hit for 25 gives 75/100, a scale
	// of 0.75.
	Vector3 missileScale = healthBar.transform.localScale;
	missileScale.x = (float)percentage;
	healthBar.transform.localScale = missileScale;
	
	//Out
	if(health < 0)
	Out(missileLogic.owner);
	
	//hide rocket
	collision.collider.gameObject.BroadcastMessage("Kill");
 
	}
	
	//Boundary collider
	if(collision.collider.gameObject.tag == "Boundary")
	{
		// A boundary hit skips the gem transfer and point display that Out performs.
		OutToStart();
	}
	
	}
	
	//Out To Start
	public virtual void OutToStart () {
	
		// Unlike Out, OutToStart always spawns the explosion, with no camera distance test, and
		// tints it with the car's colour index.
		var carClone = Instantiate(prefabBuggyExplosion, transform.position , transform.rotation) as GameObject;
		carClone.SendMessage("changeCarColor",carCustom.colorIDX);
		
		carRespawn.SendMessage("RespawnAtStart",this.gameObject);
		Vector3 barScale = healthBar.transform.localScale;
		barScale.x = 1;
		healthBar.transform.localScale = barScale;
		health = totalHealth;
		
		// Children of an inactive object are deactivated with it. Detaching the markers first
		// keeps them active while the car is off.
		playerPosition.transform.parent = null;
		pointDisplay.transform.parent = null;
		pointDisplayOutline.transform.parent = null;  
		gameObject.SetActive(false);
	}
	
	
	//Out public
	public virtual void Out (GameObject other) {
	// The explosion is spawned only when the car is within 200 units of the main camera.
	if(Vector3.Distance(Camera.main.transform.position, transform.position) < 200)
	{
		var carClone = Instantiate(prefabBuggyExplosion, transform.position, transform.rotation) as GameObject;
		carClone.SendMessage("changeCarColor",carCustom.colorIDX);
	}

	
	carRespawn.SendMessage ("Respawn", this.gameObject);
	
	playerPosition.transform.parent = null;
	pointDisplay.transform.parent = null;
	pointDisplayOutline.transform.parent = null;   
	Vector3 barScale = healthBar.transform.localScale;
	barScale.x = 1;
	healthBar.transform.localScale = barScale;
	
	health = totalHealth;

	// The gems are sent before the count is zeroed, so the attacker receives the real count.
	other.BroadcastMessage("sendGems", carGems.gemCount);
	carGems.setGemsToZero();
	// The point display was detached above, so it stays visible after the car is disabled.
	pointDisplay.SetActive(true);
	gameObject.SetActive(false);

	//for endlessTrack
	if(resetButton)
	resetButton.SetActive(false);
	}
	
	//Missile explosion collider
	public virtual void ParticleCollision(GameObject other , int damage) {
	// A hit reported by this car's own explosion only logs. Other hits lower health and update the
	// bar just like a missile.
	if(other == this.gameObject)
	print("selfCollision");
	else 
	{
	health -= damage;
	
	var percentage = health / totalHealth;
	Vector3 barScale = healthBar.transform.localScale;
	barScale.x = (float)percentage;
	healthBar.transform.localScale = barScale;

	if(health < 0)
	Out(other);
	}
	}
	
	/// <summary>
	/// Copies both position and rotation from startPosition.
	/// </summary>
	public virtual void respawnAtStart () {
	transform.position = startPosition.transform.position;
	transform.rotation = startPosition.transform.rotation;
	}
}
