/*
 * Drives a homing missile. Fire(...) detaches it from its parent, gives it a rigidbody with the
 * parent's velocity scaled up and a small upward push, then starts startTracking. After 0.2 s
 * startTracking sets fire, sizes the collider and plays the sound, and it calls Kill once the
 * lifespan runs out. While fire is set, Update steers toward the target each frame and calls Kill
 * if the missile stalls. Kill spawns the explosion effect and destroys the missile, so a timeout,
 * a stall or a particle hit all end the same way.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Missile : MonoBehaviour {
	public Vector3 oldPosition;
	public int damage = 10;
	public GameObject owner;
	public EffectSequencer explosion;
	public ParticleSystem exhaust;
	private GameObject targetObject;
	private Transform tr;
	public bool fire = false;
	public Rigidbody rigidBody;
	private Transform paren;
	public GameObject rocketNoise;
	public BoxCollider mCollider;
	public float fireRate = 0.5f;
	private float nextFire = 0.0f;
	public float speed = 15f;
	public float checkRate = 0.2f;
	private float nextCheck = 0.0f;
	public int trackingAccuracy = 10;
	public float smoothTime = 0.3f;
	private Vector3 velocity = Vector3.zero;
	public float smooth = 5.0f;
	private Vector3 dir;
		
	public virtual void OnEnable() {
		// Starting from a zero direction means the first Slerp toward the target grows from
		// nothing, so direct movement eases in.
		dir = this.transform.forward * 0;
		Vector3 scale = this.transform.localScale;
		scale.x = 1;
		this.transform.localScale = scale;
		StartCoroutine(reScale());
	}
		
	public virtual IEnumerator reScale() {
		yield return new WaitForSeconds(0.1f);
		Vector3 scale = this.transform.localScale;
		scale.x = 1;
		this.transform.localScale = scale;
	}
		
	public virtual void Fire() {}
		
	public virtual void Start() {
		// Random.Range with ints excludes the upper bound, so the name is a number from 0 to 110.
		this.name = Random.Range(0,111) + "";
	}
		
	public virtual void Fire(GameObject tO, GameObject ownerT, int sDamage, int sLifeSpan, int accuracy) {
		trackingAccuracy = accuracy;
		owner = ownerT;
		damage = sDamage;
		rocketNoise.SetActive(true);
		exhaust.enableEmission = true;
		targetObject = tO;
		tr = this.transform;
		// The root is captured before unparenting, because after that line this object becomes its
		// own root; the root must have a rigidbody for the velocity copy below.
		paren = this.transform.root;
		//Inherit velocity from parent
		this.transform.parent = null;
		if( this.rigidbody == null ) this.gameObject.AddComponent("Rigidbody");
		this.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
		this.rigidbody.velocity = paren.rigidbody.velocity * 1.5f;
		this.rigidbody.useGravity = false;
		this.rigidbody.AddForce(Vector3.up * 75);
		StartCoroutine(startTracking(sLifeSpan));
	}
		
	public virtual IEnumerator startTracking(int sLifeSpan) {
		yield return new WaitForSeconds(0.2f);
		fire = true;
		if( mCollider == null ) mCollider = (BoxCollider)this.gameObject.AddComponent("BoxCollider");
		Vector3 size = mCollider.size;
		size.x = 1.5f;
		size.y = 1.5f;
		size.z = 1.5f;
		mCollider.size = size;
		this.collider.material.bounciness = 0.5f;
		audio.Play();
		// The lifespan timer starts after the 0.2 s delay, so total flight is sLifeSpan plus 0.2
		// seconds.
		yield return new WaitForSeconds(sLifeSpan);
		Kill();
	}
		
	public virtual void Update() {
		if( fire ) {
			Vector3 relativePos = targetObject.transform.position - this.transform.position;
			float distance = relativePos.sqrMagnitude;
			if( Time.time > nextFire ) {
				// The sound repeats less often when the target is farther away: at a squared
				// distance of 10000 (100 units) the next play is 0.2 + 0.1 = 0.3 s later.
				nextFire = Time.time + distance / 50000 + 0.1f;
				audio.Play();
			}
			if( Time.time > nextCheck ) {
				nextCheck = Time.time + checkRate;
				// Moving under 2 units in one checkRate window (0.2 s by default) counts as stuck,
				// and the missile explodes.
				if( (this.transform.position - oldPosition).magnitude < 2 ) Kill();
				oldPosition = this.transform.position;
			}
			tr.LookAt(targetObject.transform);
			this.rigidbody.AddRelativeForce(Vector3.forward * 20);
			Vector3 dirTo = targetObject.transform.position - tr.position;
			dirTo = dirTo / dirTo.magnitude;
			// The Slerp fraction is deltaTime times trackingAccuracy, so at 0.02 s per frame and
			// accuracy 10 the direction turns 20% of the way toward the target each frame.
			dir = Vector3.Slerp(dir,dirTo,Time.deltaTime * trackingAccuracy);
			tr.position += dir * speed * Time.deltaTime;
		}
	}
		
	public virtual void Kill() {
		Instantiate(explosion, this.transform.position, this.transform.rotation);
		Destroy(this.gameObject);
	}
		
	public virtual void ParticleCollision(GameObject other, int damage) {
		Kill();
	}
}
