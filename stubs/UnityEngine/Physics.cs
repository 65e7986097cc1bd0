// Stand-in for Unity's physics (UnityEngine.Physics, Collider and its shapes, Rigidbody, CharacterController): no
// physics engine, only plain rules. A sphere collider is a sphere; every other shape is the box of its world bounds.
// Rigidbodies integrate velocity, forces and gravity and are pushed out of solid colliders; overlaps that begin, go
// on and end send OnTriggerEnter/Stay/Exit or OnCollisionEnter/Stay/Exit, as Unity does when a rigidbody or a
// character controller is involved; ray and overlap queries test the same shapes; CharacterController.Move moves,
// is pushed out of solid colliders and is grounded on the ground plane y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class Physics
	{
		private static readonly HashSet<long> _Ignored = new HashSet<long>();
		private static Dictionary<long, bool> _Touching = new Dictionary<long, bool>();
		private static readonly Dictionary<long, Collider[]> _Pairs = new Dictionary<long, Collider[]>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public const int IgnoreRaycastLayer = 4;

		private static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) _Ignored.Add(Key(collider1, collider2));
			else _Ignored.Remove(Key(collider1, collider2));
		}

		internal static IEnumerable<Collider> Colliders()
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled);
		}

		#region Step
		/// <summary>One physics step: move the bodies, then send the messages of the overlaps.</summary>
		internal static void Step(float dt)
		{
			if (dt <= 0f) return;
			Collider[] colliders = Colliders().ToArray();
			// A body pushed out of a collider touches it, though the push leaves the two apart by a rounding error.
			var pushed = new HashSet<long>();
			foreach (Rigidbody body in UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>())
			{
				body.Integrate(dt);
				if (body.isKinematic || !body.detectCollisions) continue;
				foreach (Collider own in body.GetComponentsInChildren<Collider>())
				{
					if (!own.enabled || own.isTrigger) continue;
					foreach (Collider other in colliders)
					{
						if (other.isTrigger || Passable(other) || other.attachedRigidbody == body || Ignored(own, other)) continue;
						// A dynamic body is never pushed out of another dynamic body's collider
						// here, so two such bodies pass through each other; Unity's solver
						// separates them.
						if (other.attachedRigidbody != null && !other.attachedRigidbody.isKinematic) continue;
						Vector3 push;
						if (Shape.Penetration(own, other, out push))
						{
							body.transform.position += push;
							pushed.Add(Key(own, other));
							Vector3 n = push.normalized;
							float into = Vector3.Dot(body.velocity, n);
							// Only the velocity into the surface is removed. There is no bounce or
							// friction, and the colliders' PhysicMaterial values play no part,
							// unlike in Unity.
							if (into < 0f) body.velocity -= n * into;
						}
					}
				}
			}
			var now = new Dictionary<long, bool>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!IsBody(a) && !IsBody(b)) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					if (Ignored(a, b) || !(Shape.Overlaps(a, b) || pushed.Contains(Key(a, b)))) continue;
					if (!a.isTrigger && !b.isTrigger && (Passable(a) || Passable(b))) continue;
					long key = Key(a, b);
					// Solid pairs with no dynamic body, such as a kinematic rigidbody against a
					// static collider, are recorded as collisions here. Unity sends OnCollision
					// messages only when one side has a non-kinematic rigidbody.
					now[key] = a.isTrigger || b.isTrigger;
					_Pairs[key] = new[] { a, b };
				}
			}
			Dictionary<long, bool> before = _Touching;
			_Touching = now;
			foreach (var pair in now)
			{
				Collider[] c = _Pairs[pair.Key];
				Send(c[0], c[1], pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
			}
			foreach (var pair in before)
			{
				if (now.ContainsKey(pair.Key)) continue;
				Collider[] c = _Pairs[pair.Key];
				_Pairs.Remove(pair.Key);
				// As in Unity, a collider that was disabled, deactivated or destroyed sends no exit.
				if (c[0] && c[1] && c[0].enabled && c[1].enabled && c[0].gameObject.activeInHierarchy && c[1].gameObject.activeInHierarchy)
					Send(c[0], c[1], pair.Value, "Exit");
			}
		}

		private static bool IsBody(Collider c) { return c.attachedRigidbody != null || c is CharacterController; }

		/// <summary>A character controller whose detectCollisions is off: bodies pass it without collision (triggers still see it).</summary>
		private static bool Passable(Collider c) { var cc = c as CharacterController; return cc != null && !cc.detectCollisions; }

		private static bool Ignored(Collider a, Collider b)
		{
			return _Ignored.Contains(Key(a, b));
		}

		private static void Send(Collider a, Collider b, bool trigger, string phase)
		{
			if (trigger)
			{
				Deliver(a, "OnTrigger" + phase, b);
				Deliver(b, "OnTrigger" + phase, a);
			}
			else
			{
				Vector3 point = Shape.ClosestPoint(b, a.bounds.center);
				Deliver(a, "OnCollision" + phase, new Collision(b, a, point));
				Deliver(b, "OnCollision" + phase, new Collision(a, b, Shape.ClosestPoint(a, b.bounds.center)));
			}
		}

		/// <summary>To the collider's object and to its rigidbody's object when that is another one.</summary>
		private static void Deliver(Collider target, string message, object arg)
		{
			if (!target) return;
			target.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = target.attachedRigidbody;
			if (body != null && body.gameObject != target.gameObject)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
		#endregion

		#region Queries
		private static bool InMask(Collider c, int layerMask) { return ((1 << c.gameObject.layer) & layerMask) != 0; }

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var ray = new Ray(origin, direction);
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
			{
				if (!InMask(c, layerMask)) continue;
				float d;
				Vector3 normal;
				if (Shape.Raycast(c, ray, out d, out normal) && d <= maxDistance)
					hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(d), normal = normal, distance = d });
			}
			// Hits are sorted nearest first; Unity's RaycastAll returns them in no set order.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return Colliders().Where(c => InMask(c, layerMask) && (Shape.ClosestPoint(c, position) - position).sqrMagnitude <= radius * radius).ToArray();
		}

		#endregion
	}

	/// <summary>The plain shape tests: spheres and world-aligned boxes.</summary>
	internal static class Shape
	{
		private static bool IsSphere(Collider c) { return c is SphereCollider; }

		private static float Radius(Collider c) { return c.bounds.extents.x; }

		internal static Vector3 ClosestPoint(Collider c, Vector3 p)
		{
			Bounds b = c.bounds;
			if (IsSphere(c))
			{
				Vector3 d = p - b.center;
				return d.magnitude <= Radius(c) ? p : b.center + d.normalized * Radius(c);
			}
			Vector3 lo = b.min, hi = b.max;
			return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
		}

		internal static bool Overlaps(Collider a, Collider b)
		{
			if (IsSphere(a) && IsSphere(b))
			{
				float r = Radius(a) + Radius(b);
				return (a.bounds.center - b.bounds.center).sqrMagnitude <= r * r;
			}
			if (IsSphere(a) || IsSphere(b))
			{
				Collider s = IsSphere(a) ? a : b, box = IsSphere(a) ? b : a;
				Vector3 c = s.bounds.center;
				return (ClosestPoint(box, c) - c).sqrMagnitude <= Radius(s) * Radius(s);
			}
			return a.bounds.Intersects(b.bounds);
		}

		/// <summary>The shortest move of a out of b, when they overlap.</summary>
		internal static bool Penetration(Collider a, Collider b, out Vector3 push)
		{
			push = Vector3.zero;
			if (!Overlaps(a, b)) return false;
			Bounds x = a.bounds, y = b.bounds;
			float best = float.MaxValue;
			for (int axis = 0; axis < 3; axis++)
			{
				float up = y.max[axis] - x.min[axis];
				float down = x.max[axis] - y.min[axis];
				// The push comes from the two world boxes even when a sphere is involved, so a
				// sphere is pushed out as its bounding cube would be. Unity separates the true
				// shapes.
				if (up < best) { best = up; push = Vector3.zero; push[axis] = up; }
				if (down < best) { best = down; push = Vector3.zero; push[axis] = -down; }
			}
			return best > 0f;
		}

		internal static bool Raycast(Collider c, Ray ray, out float distance, out Vector3 normal)
		{
			Bounds b = c.bounds;
			normal = Vector3.zero;
			distance = 0f;
			if (IsSphere(c))
			{
				Vector3 oc = ray.origin - b.center;
				float r = Radius(c);
				float bb = Vector3.Dot(oc, ray.direction);
				float cc = oc.sqrMagnitude - r * r;
				float disc = bb * bb - cc;
				if (disc < 0f) return false;
				float t = -bb - Mathf.Sqrt(disc);
				// When the origin is inside the sphere, the far crossing is taken, so the ray hits
				// the sphere from within. Unity's raycasts do not detect a collider that the ray
				// starts inside.
				if (t < 0f) t = -bb + Mathf.Sqrt(disc);
				if (t < 0f) return false;
				distance = t;
				normal = (ray.GetPoint(t) - b.center).normalized;
				return true;
			}
			float tMin = 0f, tMax = float.MaxValue;
			int hitAxis = -1;
			float sign = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = ray.origin[axis], d = ray.direction[axis];
				if (Math.Abs(d) < 1E-8f)
				{
					if (o < b.min[axis] || o > b.max[axis]) return false;
					continue;
				}
				float t1 = (b.min[axis] - o) / d, t2 = (b.max[axis] - o) / d;
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tMin) { tMin = t1; hitAxis = axis; sign = s; }
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			// An origin inside the box leaves tMin at 0 and hitAxis at -1, so this gives a hit at
			// distance 0 with a zero normal, where Unity reports no hit.
			distance = tMin;
			if (hitAxis >= 0) normal[hitAxis] = sign;
			return true;
		}
	}

	public partial class Collider : Component
	{
		[NonSerialized] private bool _Enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;
		public PhysicMaterial sharedMaterial;

		public bool enabled
		{
			get { return _Enabled; }
			set { _Enabled = value; }
		}

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		/// <summary>The local box (center, size) of the shape before the transform.</summary>
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

		/// <summary>The world box of the shape (for a sphere, the box around it).</summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox;
				Vector3 s = transform.lossyScale;
				Vector3 center = transform.TransformPoint(local.center);
				if (this is SphereCollider)
				{
					float r = local.extents.x * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
					return new Bounds(center, Vector3.one * (2f * r));
				}
				Vector3 e = Vector3.Scale(local.extents, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				Quaternion q = transform.rotation;
				Vector3 ax = q * new Vector3(e.x, 0f, 0f), ay = q * new Vector3(0f, e.y, 0f), az = q * new Vector3(0f, 0f, e.z);
				var world = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(center, world * 2f);
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			float d;
			Vector3 n;
			bool hit = Shape.Raycast(this, ray, out d, out n) && d <= maxDistance;
			hitInfo = hit ? new RaycastHit { collider = this, point = ray.GetPoint(d), normal = n, distance = d } : new RaycastHit();
			return hit;
		}
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * (2f * radius)); } }
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public partial class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>The axis of the capsule: 0 x, 1 y, 2 z.</summary>
		public int direction = 1;

		internal override Bounds LocalBox
		{
			get
			{
				Vector3 size = Vector3.one * (2f * radius);
				size[direction] = Math.Max(height, 2f * radius);
				return new Bounds(center, size);
			}
		}
	}

	public partial class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;

		internal override Bounds LocalBox { get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one); } }
	}

	public partial class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
		public float bounciness;
	}

	/// <summary>Moves with Move: pushed out of solid colliders (OnControllerColliderHit) and grounded on y = 0.</summary>
	public partial class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>
		/// Move never reads slopeLimit, so slopes of any steepness are climbed, unlike with Unity's
		/// controller.
		/// </summary>
		public float slopeLimit = 45f;
		public float stepOffset = 0.3f;
		public bool detectCollisions = true;
		[NonSerialized] private bool _Grounded;
		[NonSerialized] private Vector3 _Velocity;
		[NonSerialized] private CollisionFlags _Flags;

		internal override Bounds LocalBox { get { return new Bounds(center, new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius)); } }

		public bool isGrounded { get { return _Grounded; } }
		public Vector3 velocity { get { return _Velocity; } }
		public CollisionFlags collisionFlags { get { return _Flags; } }

		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled) return CollisionFlags.None;
			Vector3 start = transform.position;
			transform.position = start + motion;
			_Flags = CollisionFlags.None;
			if (detectCollisions)
			{
				foreach (Collider other in Physics.Colliders().ToArray())
				{
					// Colliders on non-kinematic rigidbodies are skipped, so the controller moves
					// through them. In Unity they block the controller, though it does not push
					// them.
					if (other == this || other.isTrigger || other.transform.IsChildOf(transform) || other.attachedRigidbody != null && !other.attachedRigidbody.isKinematic) continue;
					Vector3 push;
					if (!Shape.Penetration(this, other, out push)) continue;
					if (push.y > 0f && push.y <= stepOffset + 0.01f || push.y > 0f && Math.Abs(push.x) + Math.Abs(push.z) < 1E-6f)
						_Flags |= CollisionFlags.Below;
					else if (push.y < 0f) _Flags |= CollisionFlags.Above;
					else _Flags |= CollisionFlags.Sides;
					transform.position += push;
					var hit = new ControllerColliderHit(this, other, Shape.ClosestPoint(other, transform.position), push.normalized, motion);
					gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
				}
			}
			float bottom = bounds.min.y;
			if (bottom <= 0.001f)
			{
				transform.position += new Vector3(0f, -bottom, 0f);
				_Flags |= CollisionFlags.Below;
			}
			_Grounded = (_Flags & CollisionFlags.Below) != 0;
			_Velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			return _Flags;
		}

		/// <summary>Moves at the speed (upward part ignored) with gravity, as Unity does.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			speed.y = _Grounded ? 0f : _Velocity.y + Physics.gravity.y * Time.deltaTime;
			Move(speed * Time.deltaTime);
			return _Grounded;
		}
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public partial class ControllerColliderHit
	{
		internal ControllerColliderHit(CharacterController controller, Collider collider, Vector3 point, Vector3 normal, Vector3 motion)
		{
			this.controller = controller;
			this.collider = collider;
			this.point = point;
			this.normal = normal;
			moveDirection = motion.normalized;
			moveLength = motion.magnitude;
		}

		public CharacterController controller { get; private set; }
		public Collider collider { get; private set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Vector3 point { get; private set; }
		public Vector3 normal { get; private set; }
		public Vector3 moveDirection { get; private set; }
		public float moveLength { get; private set; }
	}

	public partial class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		[NonSerialized] private Vector3 _Force;
		[NonSerialized] private Vector3 _Impulse;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: _Force += force / mass; break;
				case ForceMode.Acceleration: _Force += force; break;
				case ForceMode.Impulse: _Impulse += force / mass; break;
				default: _Impulse += force; break;
			}
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

		/// <summary>
		/// Only the position moves here. angularVelocity, angularDrag, constraints and
		/// interpolation take no part, and mass only scales AddForce, unlike Unity, which also
		/// rotates the body.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (isKinematic)
			{
				_Force = _Impulse = Vector3.zero;
				return;
			}
			velocity += _Impulse + (_Force + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			_Force = _Impulse = Vector3.zero;
			if (drag > 0f) velocity *= Math.Max(0f, 1f - drag * dt);
			transform.position += velocity * dt;
		}
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum RigidbodyInterpolation
	{
		None,
		Interpolate,
		Extrapolate
	}

	public enum CollisionDetectionMode
	{
		Discrete,
		Continuous,
		ContinuousDynamic
	}

	public partial struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public partial class Collision
	{
		internal Collision(Collider other, Collider own, Vector3 point)
		{
			collider = other;
			Rigidbody a = own.attachedRigidbody, b = other.attachedRigidbody;
			relativeVelocity = (a == null ? Vector3.zero : a.velocity) - (b == null ? Vector3.zero : b.velocity);
			Vector3 normal = (own.bounds.center - point).normalized;
			// Gives a single contact point, where Unity may report several.
			contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = own, otherCollider = other } };
		}

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; private set; }
		public ContactPoint[] contacts { get; private set; }
	}

	public partial struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
	}

	public partial struct LayerMask
	{
		private static readonly List<string> _Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		private int _Mask;

		public int value
		{
			get { return _Mask; }
			set { _Mask = value; }
		}

		public static implicit operator int(LayerMask mask) { return mask._Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { _Mask = intVal }; }

		/// <summary>The layer's index; a name not seen before gets the next free user layer (8 and up), as a project's layer settings would list it.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = _Names.IndexOf(layerName);
			if (i >= 0) return i;
			if (_Names.Count >= 32) return -1;
			// Unity returns -1 for any name that is not in the project's layer settings; this stub
			// adds the name instead, up to 32 layers.
			_Names.Add(layerName);
			return _Names.Count - 1;
		}

	}

	public partial class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];

		public int vertexCount { get { return vertices.Length; } }

		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				var b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 v in vertices) b.Encapsulate(v);
				return b;
			}
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
			colors = new Color[0];
		}

	}
}
