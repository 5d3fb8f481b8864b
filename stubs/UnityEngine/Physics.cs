// Stand-in for the Unity engine's physics types: colliders as boxes and spheres, rigidbodies that keep their settings.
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

	public static class Physics
	{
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
				if (disc < 0f) return false;
				float t = -bq - Mathf.Sqrt(disc);
				if (t < 0f) t = -bq + Mathf.Sqrt(disc);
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
			dist = tmin;
			if (axis >= 0) { var n = Vector3.zero; n[axis] = -Mathf.Sign(d[axis]); normal = n; }
			return true;
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : -1; }
		public static string LayerToName(int layer) { return layer == 0 ? "Default" : ""; }
	}
}
