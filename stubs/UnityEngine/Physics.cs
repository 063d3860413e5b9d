// Stand-in for the engine's physics: axis-aligned collider bounds, raycasts, trigger and collision messages, Rigidbody and CharacterController (a plain replacement, see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct LayerMask
	{
		/// <summary>
		/// Layer names come from this fixed table, unlike Unity, which reads them from the
		/// project's tag and layer settings.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Enemy", "Walls", "Triggers", "Bullet", "ShadowCutoutLayer", "Foreground", "Background" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		/// <summary>
		/// This stub gives the collider's transform, unlike Unity, which gives the transform of the
		/// hit collider's rigidbody when it has one.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision
	{
		public Collider collider;
		/// <summary>
		/// This stub gives the collider's object, unlike Unity, which gives the object of the other
		/// collider's rigidbody when there is one.
		/// </summary>
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		// World-space axis-aligned box of the shape.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset; } }
		protected Bounds Box(Vector3 center, Vector3 size)
		{
			Vector3 h = size * 0.5f;
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
			return b;
		}
		protected float MaxScale { get { Vector3 s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public override Bounds bounds { get { return Box(center, size); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * MaxScale)); } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		public override Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one * (2f * radius);
				size[direction] = Mathf.Max(height, 2f * radius);
				return Box(center, size);
			}
		}
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public override Bounds bounds { get { return sharedMesh == null ? base.bounds : Box(sharedMesh.bounds.center, sharedMesh.bounds.size); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag;
		public bool useGravity = true, isKinematic;
		/// <summary>
		/// The velocity changes at once here, unlike Unity, where a force added now is applied
		/// during the next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - position;
			if (radius > 0f && d.magnitude > radius) return;
			float falloff = radius > 0f ? 1f - d.magnitude / radius : 1f;
			// Only the velocity changes here: unlike Unity, no torque is added, and
			// upwardsModifier tilts the direction instead of lowering the explosion point.
			AddForce((d.normalized + Vector3.up * upwardsModifier).normalized * force * falloff, mode);
		}
		internal void Integrate(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			Collider own = GetComponent<Collider>();
			if (own == null || own.isTrigger || !own.Live) { transform.position += velocity * dt; return; }
			// A body with a solid collider moves axis by axis and stops at solid colliders: the blocked part of its velocity is dropped.
			Vector3 motion = velocity * dt;
			for (int axis = 0; axis < 3; axis++)
			{
				if (motion[axis] == 0f) continue;
				Vector3 step = Vector3.zero; step[axis] = motion[axis];
				transform.position += step;
				foreach (Collider other in Physics.Solids(own))
				{
					Bounds me = own.bounds, ob = other.bounds;
					if (!Physics.Overlap(me, ob)) continue;
					Vector3 back = Vector3.zero; back[axis] = motion[axis] > 0f ? ob.min[axis] - me.max[axis] : ob.max[axis] - me.min[axis];
					transform.position += back;
					Vector3 v = velocity; v[axis] = 0f; velocity = v;
				}
			}
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		/// <summary>
		/// slopeLimit is stored but Move never reads it, unlike Unity, whose controller will not
		/// climb slopes steeper than this.
		/// </summary>
		public float radius = 0.5f, height = 2f, slopeLimit = 45f;
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		public override Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one * (2f * radius);
				size.y = Mathf.Max(height, 2f * radius);
				return Box(center, size);
			}
		}
		// Moves axis by axis and stops at solid colliders, as a swept box would.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			CollisionFlags flags = CollisionFlags.None;
			for (int axis = 0; axis < 3; axis++)
			{
				if (motion[axis] == 0f) continue;
				Vector3 step = Vector3.zero; step[axis] = motion[axis];
				transform.position += step;
				Bounds me = bounds;
				foreach (Collider other in Physics.Solids(this))
				{
					Bounds ob = other.bounds;
					if (!Physics.Overlap(me, ob)) continue;
					float push = motion[axis] > 0f ? ob.min[axis] - me.max[axis] : ob.max[axis] - me.min[axis];
					Vector3 back = Vector3.zero; back[axis] = push;
					transform.position += back;
					me = bounds;
					if (axis == 1) flags |= motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above;
					else flags |= CollisionFlags.Sides;
					Physics.ControllerHit(this, other, motion);
				}
			}
			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			return flags;
		}
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 moveDirection;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> colliding = new HashSet<(Collider, Collider)>();
		internal static void Reset() { touching.Clear(); colliding.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }

		static List<Collider> All() { return Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToList(); }
		internal static IEnumerable<Collider> Solids(Collider self) { return All().Where(c => c != self && !c.isTrigger && !c.transform.IsChildOf(self.transform) && !IgnoredLayers(self.gameObject.layer, c.gameObject.layer)); }
		// The project's layer collision matrix: the player (8) and its orb (12) pass through each other.
		static bool IgnoredLayers(int a, int b) { return a == 8 && b == 12 || a == 12 && b == 8; }
		internal static bool Overlap(Bounds a, Bounds b)
		{
			const float e = 1e-4f;
			return a.min.x < b.max.x - e && a.max.x > b.min.x + e && a.min.y < b.max.y - e && a.max.y > b.min.y + e && a.min.z <= b.max.z && a.max.z >= b.min.z;
		}
		internal static void ControllerHit(CharacterController cc, Collider other, Vector3 motion)
		{
			Engine.Event(cc.gameObject, "OnControllerColliderHit", new ControllerColliderHit { controller = cc, collider = other, moveDirection = motion.normalized });
		}

		static bool Moves(Collider c) { return c.attachedRigidbody != null || c is CharacterController; }
		// A rigidbody that Integrate stopped at a solid collider rests against it: the two are in contact.
		static bool Blocks(Collider a, Collider b) { return !a.isTrigger && !b.isTrigger && (Pushed(a) || Pushed(b)); }
		static bool Pushed(Collider c) { Rigidbody r = c.attachedRigidbody; return r != null && !r.isKinematic; }

		// One fixed step: bodies move, then trigger and collision messages follow the overlaps.
		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(dt);
			List<Collider> cols = All();
			HashSet<(Collider, Collider)> nowTouching = new HashSet<(Collider, Collider)>(), nowColliding = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (!(Moves(a) || Moves(b)) || a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					if (!Overlap(a.bounds, b.bounds) && !(Blocks(a, b) && Overlap(new Bounds(a.bounds.center, a.bounds.size + Vector3.one * 0.002f), b.bounds))) continue;
					if (a.isTrigger || b.isTrigger) nowTouching.Add((a, b)); else nowColliding.Add((a, b));
				}
			foreach (var p in nowTouching) Pair(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in touching.ToList()) if (!nowTouching.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Pair(p, "OnTriggerExit");
			// Only OnCollisionEnter is sent between solid colliders, unlike Unity, which also
			// sends OnCollisionStay and OnCollisionExit.
			foreach (var p in nowColliding) if (!colliding.Contains(p))
				{
					Engine.Event(p.Item1.gameObject, "OnCollisionEnter", new Collision { collider = p.Item2 }, true);
					Engine.Event(p.Item2.gameObject, "OnCollisionEnter", new Collision { collider = p.Item1 }, true);
				}
			touching = nowTouching; colliding = nowColliding;
		}
		static void Pair((Collider, Collider) p, string message)
		{
			SendTrigger(p.Item1, p.Item2, message);
			SendTrigger(p.Item2, p.Item1, message);
		}
		// The message reaches the collider's object and, like the engine, the object of its rigidbody.
		static void SendTrigger(Collider self, Collider other, string message)
		{
			if (self.destroyed || other.destroyed) return;
			Engine.Event(self.gameObject, message, other, true);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) Engine.Event(rb.gameObject, message, other, true);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in All())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// Every collider is tested as its axis-aligned bounds box, unlike Unity, which
				// hits the actual sphere, capsule or mesh shape.
				if (RayBox(origin, dir, c.bounds, out float t, out Vector3 normal) && t <= best)
				{
					best = t; found = true;
					hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t, normal = normal };
				}
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(origin, direction, out RaycastHit _, distance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }

		// Slab test; a ray that starts inside a box does not hit it, as in the engine.
		static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int hitAxis = 0; float sign = 1f;
			normal = Vector3.zero; t = 0f;
			for (int a = 0; a < 3; a++)
			{
				if (Mathf.Abs(d[a]) < 1e-8f) { if (o[a] < b.min[a] || o[a] > b.max[a]) return false; continue; }
				float t1 = (b.min[a] - o[a]) / d[a], t2 = (b.max[a] - o[a]) / d[a];
				float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
				if (near > tmin) { tmin = near; hitAxis = a; sign = d[a] > 0f ? -1f : 1f; }
				tmax = Mathf.Min(tmax, far);
			}
			if (tmin > tmax || tmin < 0f) return false;
			t = tmin; normal[hitAxis] = sign;
			return true;
		}
	}
}
