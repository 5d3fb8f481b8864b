// Stand-in for the Unity engine's physics: colliders as boxes and spheres, rigidbodies that move by their velocity,
// raycasts, and trigger and collision messages when colliders start or stop to overlap (one of them with a rigidbody).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get { var s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * r); }
		}
	}
	/// <summary>
	/// Without a bounds of its own, this stub treats it as a box the size of the lossy scale,
	/// whatever sharedMesh holds, while Unity uses the mesh.
	/// </summary>
	public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex; }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public bool freezeRotation { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += mode == ForceMode.Impulse ? force / mass : mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime / (mode == ForceMode.Acceleration ? 1f : mass);
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
		/// <summary>
		/// The mode is ignored: torque is always applied as a force over one fixed step, while
		/// Unity treats each ForceMode differently.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += torque * Time.fixedDeltaTime / mass; }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		static HashSet<long> touching = new HashSet<long>();

		internal static void Reset() { touching.Clear(); }

		/// <summary>One fixed step: rigidbodies move by their velocity, then new and ended overlaps send their messages.</summary>
		internal static void Step(float dt)
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
				body.angularVelocity *= Mathf.Clamp01(1f - body.angularDrag * dt);
				body.transform.position += body.velocity * dt;
				if (!body.freezeRotation && body.angularVelocity.sqrMagnitude > 0f)
					body.transform.rotation = Quaternion.Euler(body.angularVelocity * Mathf.Rad2Deg * dt) * body.transform.rotation;
			}

			var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			var now = new HashSet<long>();
			var pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
					if (ra == null && rb == null || ra != null && ra == rb) continue;
					if (!Overlap(a, b)) continue;
					long key = Key(a, b);
					now.Add(key);
					pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
				}
			var ended = touching.Where(k => !now.Contains(k)).ToList();
			var previous = touching;
			touching = now;
			// Only Enter and Exit messages are sent; this stub sends no OnTriggerStay or
			// OnCollisionStay, which Unity sends each step while the overlap lasts.
			foreach (var key in now.Where(k => !previous.Contains(k)).ToList())
			{
				var p = pairs[key];
				bool trigger = p.Key.isTrigger || p.Value.isTrigger;
				Notify(p.Key, p.Value, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
				Notify(p.Value, p.Key, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
			}
			foreach (var key in ended)
			{
				var a = Find(key >> 32); var b = Find(key & 0xffffffffL);
				if (a == null || b == null) continue;
				bool trigger = a.isTrigger || b.isTrigger;
				Notify(a, b, trigger ? "OnTriggerExit" : "OnCollisionExit");
				Notify(b, a, trigger ? "OnTriggerExit" : "OnCollisionExit");
			}
		}

		static long Key(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		static Collider Find(long id) { return Object.FindObjectsOfType<Collider>().FirstOrDefault(c => c.GetInstanceID() == id); }

		static bool Overlap(Collider a, Collider b)
		{
			var ba = a.bounds; var bb = b.bounds;
			if (a is SphereCollider && b is SphereCollider)
				return (ba.center - bb.center).magnitude <= ba.extents.x + bb.extents.x;
			if (a is SphereCollider) return bb.SqrDistance(ba.center) <= ba.extents.x * ba.extents.x;
			if (b is SphereCollider) return ba.SqrDistance(bb.center) <= bb.extents.x * bb.extents.x;
			return ba.Intersects(bb);
		}

		static void Notify(Collider self, Collider other, string message)
		{
			if (self == null || other == null || !self.gameObject.activeInHierarchy) return;
			object arg = other;
			if (message.StartsWith("OnCollision"))
			{
				var rs = self.attachedRigidbody; var ro = other.attachedRigidbody;
				var point = other.bounds.ClosestPoint(self.bounds.center);
				arg = new Collision
				{
					collider = other,
					relativeVelocity = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero),
					contacts = new[] { new ContactPoint { point = point, normal = (self.bounds.center - point).normalized, thisCollider = self, otherCollider = other } }
				};
			}
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			var body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		public const int DefaultRaycastLayers = -5;
		public const int IgnoreRaycastLayer = 4;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			direction = direction.normalized;
			if (direction.sqrMagnitude == 0f) return false;
			bool found = false;
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				float d; Vector3 n;
				if (!Intersect(c, origin, direction, out d, out n) || d > maxDistance || (found && d >= hitInfo.distance)) continue;
				hitInfo = new RaycastHit { point = origin + direction * d, normal = n, distance = d, collider = c };
				found = true;
			}
			return found;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, maxDistance, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		static bool Intersect(Collider c, Vector3 o, Vector3 d, out float dist, out Vector3 normal)
		{
			var b = c.bounds;
			normal = Vector3.up; dist = 0f;
			if (c is SphereCollider)
			{
				float r = b.extents.x;
				var oc = o - b.center;
				float bq = Vector3.Dot(oc, d), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
				if (disc < 0f || cq < 0f) return false;
				float t = -bq - Mathf.Sqrt(disc);
				if (t < 0f) return false;
				dist = t; normal = (o + d * t - b.center).normalized;
				return true;
			}
			float tmin = 0f, tmax = float.MaxValue; int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < b.min[i] || o[i] > b.max[i]) return false; continue; }
				float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
				if (t1 > t2) { var tt = t1; t1 = t2; t2 = tt; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0) return false;
			dist = tmin;
			var n = Vector3.zero;
			n[axis] = -Mathf.Sign(d[axis]);
			normal = n;
			return true;
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>
		/// Only Default is known: other names give -1 and other layers an empty name, while Unity
		/// also names its built-in layers, such as Water.
		/// </summary>
		public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : -1; }
		public static string LayerToName(int layer) { return layer == 0 ? "Default" : ""; }
	}
}
