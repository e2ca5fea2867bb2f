// Stand-in for Unity's physics: rigidbodies moved on fixed steps, box and sphere colliders,
// enter messages on the first overlap, the layer collision matrix and OverlapSphere.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration,
		Impulse
	}

	// The scripts only save and restore a body's constraints; nothing freezes one.
	public enum RigidbodyConstraints
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		[NonSerialized]
		internal bool sleeping;

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		/// <summary>
		/// The velocity changes at once, and Force mode scales by Time.deltaTime, unlike Unity,
		/// which applies forces during the next physics step over the fixed step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			sleeping = false;
			if (isKinematic)
				return;
			float dt = Time.deltaTime > 0f ? Time.deltaTime : Engine.FrameTime;
			if (mode == ForceMode.Force)
				velocity += force * (dt / mass);
			else if (mode == ForceMode.Acceleration)
				velocity += force * dt;
			else
				velocity += force / mass;
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius)
				return;
			Vector3 direction = distance > 0f ? away / distance : Vector3.up;
			// The upwards modifier tilts the direction toward up here, unlike Unity, which instead
			// treats the explosion centre as that far below when it finds the direction.
			direction = (direction + Vector3.up * upwardsModifier * 0.1f).normalized;
			AddForce(direction * explosionForce * (1f - distance / explosionRadius), mode);
		}

		public void Sleep()
		{
			sleeping = true;
		}

		internal void Integrate(float dt)
		{
			if (isKinematic || sleeping)
				return;
			if (useGravity)
				velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			transform.position += velocity * dt;
			if (angularVelocity != Vector3.zero)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null)
						return t.gameObject.rigidbody;
				return null;
			}
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.zero); }
		}

		// Distance from a point to the collider's surface, zero inside.
		internal virtual float DistanceTo(Vector3 point)
		{
			Bounds b = bounds;
			Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, point));
			return Vector3.Distance(closest, point);
		}

		/// <summary>
		/// Anything but a sphere is tested by its world-aligned bounds, so a rotated box overlaps
		/// more than in Unity, which tests the turned box itself.
		/// </summary>
		internal virtual bool Overlaps(Collider other)
		{
			if (other is SphereCollider)
				return other.Overlaps(this);
			return bounds.Intersects(other.bounds);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				Quaternion r = transform.rotation;
				Vector3 extents = Vector3.zero;
				foreach (Vector3 axis in new[] { Vector3.right, Vector3.up, Vector3.forward })
				{
					Vector3 v = r * Vector3.Scale(axis, half);
					extents += new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
				}
				return new Bounds(transform.TransformPoint(center), extents * 2f);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		private float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2f); }
		}

		internal override float DistanceTo(Vector3 point)
		{
			return Mathf.Max(0f, Vector3.Distance(transform.TransformPoint(center), point) - WorldRadius);
		}

		internal override bool Overlaps(Collider other)
		{
			return other.DistanceTo(transform.TransformPoint(center)) <= WorldRadius;
		}
	}

	public class Collision
	{
		public Collider collider;

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		private static readonly HashSet<int> ignoredLayers = new HashSet<int>();
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Clear()
		{
			ignoredLayers.Clear();
			touching = new HashSet<(Collider, Collider)>();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore)
				ignoredLayers.Add(key);
			else
				ignoredLayers.Remove(key);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignoredLayers.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
		}

		private static List<Collider> LiveColliders()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in Engine.LiveObjects())
				foreach (Component c in go.GetComponents(typeof(Collider)))
					if (((Collider)c).isEnabled)
						colliders.Add((Collider)c);
			return colliders;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return LiveColliders().FindAll(c => c.DistanceTo(position) <= radius).ToArray();
		}

		// One fixed step: move the rigidbodies, then send enter messages for pairs that touch for the first time.
		internal static void Simulate(float dt)
		{
			// Bodies pass through each other and no stay or exit messages are sent, unlike Unity,
			// which pushes colliding bodies apart and sends both.
			foreach (GameObject go in Engine.LiveObjects())
			{
				Rigidbody body = go.rigidbody;
				if (body != null)
					body.Integrate(dt);
			}
			List<Collider> colliders = LiveColliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (!CanTouch(a, b) || !a.Overlaps(b))
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)))
						entered.Add((a, b));
				}
			touching = now;
			foreach ((Collider a, Collider b) in entered)
			{
				if (a.destroyed || b.destroyed || !a.gameObject.IsLive || !b.gameObject.IsLive)
					continue;
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, "OnTriggerEnter", b);
					Send(b, "OnTriggerEnter", a);
				}
				else
				{
					Send(a, "OnCollisionEnter", new Collision { collider = b });
					Send(b, "OnCollisionEnter", new Collision { collider = a });
				}
			}
		}

		private static bool CanTouch(Collider a, Collider b)
		{
			if (a.gameObject == b.gameObject || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer))
				return false;
			Rigidbody bodyA = a.attachedRigidbody;
			Rigidbody bodyB = b.attachedRigidbody;
			if (bodyA != null && bodyA == bodyB)
				return false;
			// A trigger needs no rigidbody on either side here, unlike Unity, which sends trigger
			// messages only when one of the two colliders has a rigidbody.
			return a.isTrigger || b.isTrigger || bodyA != null || bodyB != null;
		}

		// The collider's object gets the message, and the object of its rigidbody when that is another.
		private static void Send(Collider receiver, string message, object arg)
		{
			receiver.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = receiver.attachedRigidbody;
			if (body != null && body.gameObject != receiver.gameObject && body.gameObject.IsLive)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
