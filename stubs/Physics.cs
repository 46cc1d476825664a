// Stand-in for Unity's physics: sphere and box colliders (boxes turn with their object), rigidbodies
// moved by their velocity, trigger and collision messages when overlaps start or stop, Raycast,
// OverlapSphere, IgnoreCollision. No solver: bodies pass through each other and only report it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { Interpolate }

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		/// <summary>
		/// Looks only at this object's own rigidbody, whereas Unity also finds one on a parent.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return gameObject.rigidbody; } }
		internal virtual bool Hits(Vector3 p, float margin) { return false; }
		internal virtual float? Cast(Ray ray) { return null; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override bool Hits(Vector3 p, float margin) { return (p - transform.position).magnitude <= radius + margin; }
		internal override float? Cast(Ray ray)
		{
			Vector3 oc = ray.origin - transform.position;
			float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - radius * radius, d = b * b - c;
			if (d < 0) return null;
			float t = -b - Mathf.Sqrt(d);
			if (t < 0) t = -b + Mathf.Sqrt(d);
			return t < 0 ? (float?)null : t;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal Vector3 Extent { get { return size * 0.5f; } }
		/// <summary>The box's own axes in the world.</summary>
		internal Vector3[] Axes { get { Quaternion r = transform.rotation; return new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward }; } }
		/// <summary>Half the box's length along the world direction l, given its axes.</summary>
		internal float Reach(Vector3[] a, Vector3 l) { Vector3 e = Extent; return e.x * Mathf.Abs(Vector3.Dot(a[0], l)) + e.y * Mathf.Abs(Vector3.Dot(a[1], l)) + e.z * Mathf.Abs(Vector3.Dot(a[2], l)); }
		Vector3 Local(Vector3 v) { return Quaternion.Inverse(transform.rotation) * v; }
		internal override bool Hits(Vector3 p, float margin)
		{
			Vector3 d = Local(p - transform.position), e = Extent;
			float dx = Mathf.Max(0, Mathf.Abs(d.x) - e.x), dy = Mathf.Max(0, Mathf.Abs(d.y) - e.y), dz = Mathf.Max(0, Mathf.Abs(d.z) - e.z);
			return Mathf.Sqrt(dx * dx + dy * dy + dz * dz) <= margin;
		}
		internal override float? Cast(Ray ray)
		{
			Vector3 org = Local(ray.origin - transform.position), dir = Local(ray.direction), e = Extent;
			float tmin = 0, tmax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = Axis(org, i), d = Axis(dir, i), h = Axis(e, i);
				if (Mathf.Abs(d) < 1e-8f) { if (o < -h || o > h) return null; continue; }
				float t1 = (-h - o) / d, t2 = (h - o) / d;
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2)); tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
			}
			return tmin <= tmax ? tmin : (float?)null;
		}
		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero, angularVelocity = Vector3.zero, centerOfMass = Vector3.zero;
		/// <summary>
		/// angularDrag is never applied by Step, whereas in Unity it slows rotation each step.
		/// </summary>
		public float mass = 1, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyInterpolation interpolation;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		internal Vector3 force;
		/// <summary>Applied at the next physics step, as in Unity (a velocity the script sets meanwhile does not cancel it).</summary>
		public void AddForce(Vector3 force) { this.force += force; }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
		/// <summary>
		/// Changes angular velocity at once and ignores the inertia tensor, whereas Unity applies
		/// torque at the next physics step through the body's inertia.
		/// </summary>
		public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Time.deltaTime; }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), ignored = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); ignored.Clear(); }

		static IEnumerable<Collider> Live()
		{
			return Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToList();
		}

		static (Collider, Collider) Key(Collider a, Collider b) { return a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a); }

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (a == null || b == null) return;
			if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider s) return b.Hits(s.transform.position, s.radius);
			if (b is SphereCollider t) return a.Hits(t.transform.position, t.radius);
			// two boxes: apart only if some axis (a face of either, or a cross of their edges) separates them
			BoxCollider p = (BoxCollider)a, q = (BoxCollider)b;
			Vector3[] u = p.Axes, v = q.Axes;
			Vector3 d = q.transform.position - p.transform.position;
			return u.Concat(v).Concat(u.SelectMany(x => v.Select(y => Vector3.Cross(x, y)))).Where(l => l.sqrMagnitude > 1e-6f)
				.All(l => Mathf.Abs(Vector3.Dot(d, l)) <= p.Reach(u, l) + q.Reach(v, l));
		}

		/// <summary>One step: bodies move by their velocity (and gravity), then overlaps are reported.</summary>
		internal static void Step(float dt)
		{
			foreach (var body in Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
			{
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.velocity += body.force / body.mass * dt;
				body.force = Vector3.zero;
				body.transform.position += body.velocity * dt;
				if (body.angularVelocity.sqrMagnitude > 0) body.transform.Rotate(body.angularVelocity * (dt * Mathf.Rad2Deg), Space.World);
			}
			var live = Live().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (a.gameObject == b.gameObject || a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					var k = Key(a, b);
					if (!ignored.Contains(k) && Overlap(a, b)) now.Add(k);
				}
			foreach (var k in now.Where(k => !touching.Contains(k)).ToList()) Report(k, true);
			// a pair left by a collider switched off, deactivated or destroyed gets no exit, as in Unity
			var on = new HashSet<Collider>(live);
			foreach (var k in touching.Where(k => !now.Contains(k) && on.Contains(k.Item1) && on.Contains(k.Item2)).ToList()) Report(k, false);
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Report((Collider a, Collider b) k, bool enter)
		{
			// Only enter and trigger-exit messages are sent, whereas Unity also sends
			// OnCollisionExit and the Stay messages for collisions and triggers.
			if (k.a.isTrigger || k.b.isTrigger)
			{
				string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
				k.a.gameObject.SendMessage(m, k.b, SendMessageOptions.DontRequireReceiver);
				k.b.gameObject.SendMessage(m, k.a, SendMessageOptions.DontRequireReceiver);
			}
			else if (enter)
			{
				k.a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = k.b }, SendMessageOptions.DontRequireReceiver);
				k.b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = k.a }, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			var ray = new Ray(origin, direction);
			hit = default(RaycastHit);
			float best = distance;
			foreach (var c in Live())
			{
				if (c.Hits(origin, 0)) continue;	// as in Unity, a collider around the origin is not hit
				float? t = c.Cast(ray);
				if (t.HasValue && t.Value <= best) { best = t.Value; hit = new RaycastHit { collider = c, point = origin + ray.direction * t.Value }; }
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Live().Where(c => c.Hits(position, radius)).ToArray();
		}
	}
}
