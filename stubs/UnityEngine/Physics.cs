// Stand-in for the Unity engine's physics, which can't be had here: plain, with no gravity or
// ground. Colliders count as spheres at their transforms; rigidbodies move by their velocity;
// overlaps send trigger and collision messages; particle emitters report what their ray hits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool useGravity = true;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyConstraints constraints;

		/// <summary>Changes the velocity by force × frame time / mass.</summary>
		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime / mass; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		PhysicMaterial physicMaterial;

		public PhysicMaterial material
		{
			get { return physicMaterial ?? (physicMaterial = new PhysicMaterial()); }
			set { physicMaterial = value; }
		}

		/// <summary>On its object, else on its root.</summary>
		public Rigidbody attachedRigidbody { get { return gameObject.rigidbody ?? transform.root.gameObject.rigidbody; } }

		internal virtual float Radius { get { return 0.5f; } }

		internal static float Largest(Vector3 v) { return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z))); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override float Radius { get { return Largest(Vector3.Scale(size, transform.lossyScale)) / 2; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius * Largest(transform.lossyScale); } }
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider.transform; } }
	}

	public enum CollisionDetectionMode { Discrete, Continuous }
	public enum RigidbodyConstraints { None, FreezeRotation = 112 }

	public static class Physics
	{
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static void Clear() { touching.Clear(); }

		static List<T> Live<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject g in World.objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T && !(c is Collider && !((Collider)(Component)c).enabled)) found.Add((T)c);
			return found;
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			// Each live rigidbody moves by velocity × dt straight away. Unlike Unity, this stub
			// ignores useGravity, angularVelocity and constraints, and it has no fixed physics
			// step.
			foreach (Rigidbody rb in Live<Rigidbody>()) rb.transform.position += rb.velocity * dt;

			List<Collider> colliders = Live<Collider>();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			int n = colliders.Count;
			bool[] moving = new bool[n];
			Transform[] roots = new Transform[n];
			Vector3[] centres = new Vector3[n];
			float[] radii = new float[n];
			for (int i = 0; i < n; i++)
			{
				moving[i] = colliders[i].attachedRigidbody != null;
				roots[i] = colliders[i].transform.root;
				centres[i] = colliders[i].transform.position;
				radii[i] = colliders[i].Radius;
			}
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
					if ((moving[i] || moving[j]) && (object)roots[i] != roots[j]
						&& (centres[i] - centres[j]).sqrMagnitude < (radii[i] + radii[j]) * (radii[i] + radii[j]))
						now.Add(Tuple.Create(colliders[i], colliders[j]));
			foreach (Tuple<Collider, Collider> pair in now)
			{
				bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
				bool entered = !touching.Contains(pair);
				// Unlike Unity, this stub never sends OnCollisionStay or OnCollisionExit. A
				// collision also neither stops nor bounces the bodies, so velocity and material
				// bounciness stay as they are.
				if (trigger) Contact(pair, entered ? "OnTriggerEnter" : "OnTriggerStay");
				else if (entered) Contact(pair, "OnCollisionEnter");
			}
			foreach (Tuple<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && Valid(pair.Item1) && Valid(pair.Item2))
					Contact(pair, "OnTriggerExit");
			touching = now;

			foreach (ParticleEmitter emitter in Live<ParticleEmitter>())
			{
				if (!emitter.emit) continue;
				RaycastHit hit;
				if (Cast(emitter.transform.position, emitter.transform.forward, out hit, 100, emitter.transform.root, false))
					emitter.gameObject.SendMessage("OnParticleCollision", hit.collider.gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool Valid(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

		static void Contact(Tuple<Collider, Collider> pair, string message)
		{
			bool collision = message == "OnCollisionEnter";
			if (Valid(pair.Item1) && Valid(pair.Item2))
				pair.Item1.gameObject.SendMessage(message, collision ? new Collision { collider = pair.Item2 } : (object)pair.Item2, SendMessageOptions.DontRequireReceiver);
			if (Valid(pair.Item1) && Valid(pair.Item2))
				pair.Item2.gameObject.SendMessage(message, collision ? new Collision { collider = pair.Item1 } : (object)pair.Item1, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The nearest collider that the ray meets within distance, leaving out one that it starts in.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Cast(origin, direction, out hitInfo, distance, null, true);
		}

		static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, Transform skipRoot, bool triggers)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			foreach (Collider c in Live<Collider>())
			{
				if ((!triggers && c.isTrigger) || (skipRoot != null && c.transform.root == skipRoot)) continue;
				Vector3 to = c.transform.position - origin;
				float r = c.Radius;
				if (to.sqrMagnitude < r * r) continue;
				float along = Vector3.Dot(to, dir);
				float miss = to.sqrMagnitude - along * along;
				if (along < 0 || miss > r * r) continue;
				float t = along - (float)Math.Sqrt(r * r - miss);
				if (t <= best)
				{
					best = t;
					hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
