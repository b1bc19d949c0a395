// Stand-in for the vehicle-physics asset's CarControl, which can't be had here: it drives its car
// from its inputs in the plainest way (speed along the car's forward axis from motor and brake
// input, turning from steer input) and, while fireInput > 0, broadcasts Fire over the car so
// that the active power-up fires. It drives whatever readUserInput says, and keeps only the
// speed along the car's forward axis, so a knock upward lasts one frame.
using UnityEngine;

public class CarControl : MonoBehaviour
{
	public bool readUserInput;
	public float motorInput;
	public float brakeInput;
	public float steerInput;
	public float handbrakeInput;
	public float fireInput;
	public int gearInput;
	public float motorPerformancePeak = 8;
	public float airDrag = 9;
	public float frontSidewaysGrip = 1.05f;
	public float rearSidewaysGrip = 0.95f;
	public float turnRate = 60;

	public virtual void Update()
	{
		Rigidbody body = rigidbody;
		if (!body) return;
		float dt = Time.deltaTime;
		float speed = Vector3.Dot(body.velocity, transform.forward);
		speed += motorInput * motorPerformancePeak * dt - speed * airDrag * 0.03f * dt;
		speed = Mathf.MoveTowards(speed, 0, brakeInput * 20 * dt);
		float grip = speed / 10 > 1 ? 1 : speed / 10 < -1 ? -1 : speed / 10;
		transform.rotation = Quaternion.AngleAxis(steerInput * turnRate * grip * dt, Vector3.up) * transform.rotation;
		body.velocity = transform.forward * speed;
		if (fireInput > 0) BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
	}
}
