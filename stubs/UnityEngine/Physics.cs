// Stand-in for the Unity engine: rigidbodies integrated by the frame loop, colliders as boxes, joints, Physics
// (gravity, IgnoreCollision, Raycast against collider boxes) and the contacts the host delivers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		Vector3 force, torque;

		public void AddForce(Vector3 f) => force += f;
		public void AddTorque(Vector3 t) => torque += t;

		// One physics step, as PhysX does it: accelerate, damp, zero the frozen axes, then move. The inertia is taken as the mass.
		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				velocity = Freeze((velocity + ((useGravity ? Physics.gravity : Vector3.zero) + force / mass) * dt) / (1f + drag * dt), 2);
				angularVelocity = Freeze((angularVelocity + torque / mass * dt) / (1f + angularDrag * dt), 16);
				transform.position += velocity * dt;
				float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if (angle > 0f) transform.rotation = Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation;
			}
			force = torque = Vector3.zero;
		}

		Vector3 Freeze(Vector3 v, int x)
		{
			int c = (int)constraints;
			return new Vector3((c & x) != 0 ? 0f : v.x, (c & x * 2) != 0 ? 0f : v.y, (c & x * 4) != 0 ? 0f : v.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public class MeshCollider : Collider { }

	public class CharacterJoint : Component
	{
		public Rigidbody connectedBody;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Transform transform;
		public Collider collider;
		public Vector3 relativeVelocity;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly List<(Collider a, Collider b)> ignored = new List<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			ignored.RemoveAll(p => !p.a || !p.b || Same(p, a, b));
			if (ignore) ignored.Add((a, b));
		}

		internal static bool Ignored(Collider a, Collider b) => ignored.Exists(p => Same(p, a, b));

		static bool Same((Collider a, Collider b) p, Collider a, Collider b) =>
			ReferenceEquals(p.a, a) && ReferenceEquals(p.b, b) || ReferenceEquals(p.a, b) && ReferenceEquals(p.b, a);

		// The nearest enabled collider box on the ray; as in Unity, a box holding the origin is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			foreach (GameObject g in EngineHost.Live())
				if (g.activeInHierarchy)
					foreach (Collider c in g.GetComponents<Collider>())
						if (c.enabled && Hit(c, ray, out float t) && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
							hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
			return hitInfo.collider != null;
		}

		// Slab test against the collider's box (a unit box for non-box colliders), oriented and scaled by its transform.
		static bool Hit(Collider c, Ray ray, out float near)
		{
			var box = c as BoxCollider;
			Transform tr = c.transform;
			Vector3 half = Vector3.Scale(box != null ? box.size : Vector3.one, tr.lossyScale) * 0.5f;
			Vector3 p = tr.TransformPoint(box != null ? box.center : Vector3.zero) - ray.origin;
			Vector3[] axes = { tr.right, tr.up, tr.forward };
			float[] h = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
			float far = float.MaxValue;
			near = float.MinValue;
			for (int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(axes[i], p), f = Vector3.Dot(axes[i], ray.direction);
				if (Math.Abs(f) < 1e-8f)
				{
					if (Math.Abs(e) > h[i]) return false;
					continue;
				}
				float t1 = (e - h[i]) / f, t2 = (e + h[i]) / f;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0f;
		}
	}

	public static partial class EngineHost
	{
		public static void Contact(GameObject a, GameObject b, Vector3 relativeVelocity = default) => Touch(a, b, relativeVelocity, "OnCollisionEnter");
		public static void ContactStay(GameObject a, GameObject b, Vector3 relativeVelocity = default) => Touch(a, b, relativeVelocity, "OnCollisionStay");
		public static void ContactExit(GameObject a, GameObject b, Vector3 relativeVelocity = default) => Touch(a, b, relativeVelocity, "OnCollisionExit");

		// The collider a side touches with: its first enabled one, else its first (disabled) one, else none.
		static Collider Touching(GameObject g)
		{
			Collider[] all = g.GetComponentsInChildren<Collider>();
			return Array.Find(all, c => c.enabled) ?? (all.Length > 0 ? all[0] : null);
		}

		// Both sides hear of the other, unless a collider is disabled or the pair is ignored; no collider still touches.
		static void Touch(GameObject a, GameObject b, Vector3 v, string message)
		{
			Collider ca = Touching(a), cb = Touching(b);
			if (ca != null && !ca.enabled || cb != null && !cb.enabled || Physics.Ignored(ca, cb)) return;
			Send(a, message, new Collision { gameObject = b, transform = b.transform, collider = cb, relativeVelocity = v });
			Send(b, message, new Collision { gameObject = a, transform = a.transform, collider = ca, relativeVelocity = v });
		}
	}
}
