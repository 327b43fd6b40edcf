// Stand-in for Unity's physics queries and bodies: bounds-based casts, colliders and rigidbodies, no simulated contacts.
using System.Collections.Generic;

namespace UnityEngine {
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	/// <summary>
	/// Unity also names the bits 16, 32 and 64 as FreezeRotationX, Y and Z, and defines
	/// FreezePosition and FreezeAll; this enum lacks them, so Integrate tests those rotation bits
	/// by number (16 + 32 + 64 = 112, FreezeRotation).
	/// </summary>
	[System.Flags]
	public enum RigidbodyConstraints {
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotation = 112
	}

	public struct LayerMask {
		int m_Mask;

		internal int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
	}

	// --- colliders ------------------------------------------------------------------------------

	public class Collider : Component {
		bool m_Enabled = true;
		bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		internal override bool IsEnabled { get { return m_Enabled; } }

		// World-space axis-aligned box around the collider.
		public Bounds bounds { get { return WorldBounds(); } }

		// The Rigidbody on this object or on the nearest parent that has one.
		internal Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.m_Parent) {
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal virtual Bounds WorldBounds() { return BoxToWorld(Vector3.zero, Vector3.one); }

		// The local box (center, size) carried through the transform: the box around its eight corners.
		internal Bounds BoxToWorld(Vector3 center, Vector3 size) {
			Transform t = transform;
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++) {
				Vector3 corner = new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
				b.Encapsulate(t.TransformPoint(center + corner));
			}
			return b;
		}

		internal float MaxScale() {
			Vector3 s = transform.lossyScale;
			return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	public class BoxCollider : Collider {
		Vector3 m_Center = Vector3.zero;
		Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override Bounds WorldBounds() { return BoxToWorld(m_Center, m_Size); }
	}

	public class SphereCollider : Collider {
		Vector3 m_Center = Vector3.zero;
		float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal Vector3 worldCenter { get { return transform.TransformPoint(m_Center); } }
		internal float worldRadius { get { return Mathf.Abs(m_Radius) * MaxScale(); } }

		internal override Bounds WorldBounds() {
			float r = worldRadius;
			return new Bounds(worldCenter, new Vector3(r, r, r) * 2f);
		}
	}

	public class CapsuleCollider : Collider {
		Vector3 m_Center = Vector3.zero;
		float m_Radius = 0.5f;
		float m_Height = 2f;
		int m_Direction = 1;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public int direction { get { return m_Direction; } set { m_Direction = value; } }

		internal override Bounds WorldBounds() {
			float d = 2f * Mathf.Abs(m_Radius);
			float length = Mathf.Max(Mathf.Abs(m_Height), d);
			Vector3 size = new Vector3(m_Direction == 0 ? length : d, m_Direction == 1 ? length : d, m_Direction == 2 ? length : d);
			return BoxToWorld(m_Center, size);
		}
	}

	public class MeshCollider : Collider {
		bool m_Convex;

		public bool convex { get { return m_Convex; } set { m_Convex = value; } }

		// Around the vertices of the object's mesh when it has one, else a unit box.
		internal override Bounds WorldBounds() {
			// Reads the MeshFilter's mesh; Unity's MeshCollider uses its own sharedMesh, which
			// this stub does not have.
			MeshFilter filter = GetComponent<MeshFilter>();
			Mesh mesh = filter != null ? filter.mesh : null;
			Vector3[] vertices = mesh != null ? mesh.vertices : null;
			if (vertices == null || vertices.Length == 0) return base.WorldBounds();
			Transform t = transform;
			Bounds b = new Bounds(t.TransformPoint(vertices[0]), Vector3.zero);
			for (int i = 1; i < vertices.Length; i++) b.Encapsulate(t.TransformPoint(vertices[i]));
			return b;
		}
	}

	public struct JointSpring {
		public float spring;
		public float damper;
	}

	public struct WheelFrictionCurve {
		public float stiffness;
	}

	public struct WheelHit {
		public Collider collider;
		public Vector3 point;
		public float forwardSlip;
		public float sidewaysSlip;
	}

	// A wheel: its settings are kept; the ground under it is found by a ray down from its centre.
	public class WheelCollider : Collider {
		/// <summary>
		/// Fixed at 0.3, Unity's default suspensionDistance, with no property here to change it.
		/// </summary>
		const float SuspensionDistance = 0.3f;
		float m_Radius = 0.5f;
		float m_MotorTorque, m_BrakeTorque, m_SteerAngle;
		// The tyre's slip as physics would report it; the host sets it (Host.SetWheelSlip).
		internal float forwardSlip, sidewaysSlip;
		JointSpring m_Spring = new JointSpring { spring = 35000f, damper = 4500f };
		WheelFrictionCurve m_Forward = new WheelFrictionCurve { stiffness = 1f };
		WheelFrictionCurve m_Sideways = new WheelFrictionCurve { stiffness = 1f };

		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		/// <summary>
		/// motorTorque and brakeTorque are only stored: nothing here drives or brakes a body with
		/// them, unlike Unity's wheel simulation.
		/// </summary>
		public float motorTorque { get { return m_MotorTorque; } set { m_MotorTorque = value; } }
		public float brakeTorque { get { return m_BrakeTorque; } set { m_BrakeTorque = value; } }
		public float steerAngle { get { return m_SteerAngle; } set { m_SteerAngle = value; } }
		public JointSpring suspensionSpring { get { return m_Spring; } set { m_Spring = value; } }
		public WheelFrictionCurve forwardFriction { get { return m_Forward; } set { m_Forward = value; } }
		public WheelFrictionCurve sidewaysFriction { get { return m_Sideways; } set { m_Sideways = value; } }

		internal override Bounds WorldBounds() {
			float r = Mathf.Abs(m_Radius) * MaxScale();
			return new Bounds(transform.position, new Vector3(r, r, r) * 2f);
		}

		/// <summary>
		/// Gives the wheel's own position and only the steering turn; Unity also lowers the wheel
		/// by the suspension's compression and adds its spin.
		/// </summary>
		public void GetWorldPose(out Vector3 pos, out Quaternion quat) {
			pos = transform.position;
			quat = transform.rotation * Quaternion.AngleAxis(m_SteerAngle, Vector3.up);
		}

		// True when a non-trigger collider of another body lies within the wheel's reach below it; the slip is the host's.
		public bool GetGroundHit(out WheelHit hit) {
			hit = default(WheelHit);
			if (!gameObject.activeInHierarchy || !enabled) return false;
			float reach = Mathf.Abs(m_Radius) * MaxScale() + SuspensionDistance;
			if (!Physics.Cast(transform.position, -transform.up, reach, ~0, QueryTriggerInteraction.Ignore, Vector3.zero, false, this, out RaycastHit ground))
				return false;
			hit.collider = ground.collider;
			hit.point = ground.point;
			hit.forwardSlip = forwardSlip;
			hit.sidewaysSlip = sidewaysSlip;
			return true;
		}
	}

	// --- bodies ---------------------------------------------------------------------------------

	public class Rigidbody : Component {
		Vector3 m_Velocity, m_AngularVelocity, m_CenterOfMass;
		float m_Mass = 1f, m_Drag;
		bool m_UseGravity = true, m_IsKinematic;
		RigidbodyConstraints m_Constraints;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		// Kept, but no gravity is simulated.
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
		public Vector3 centerOfMass { get { return m_CenterOfMass; } set { m_CenterOfMass = value; } }

		static Vector3 Change(Vector3 amount, ForceMode mode, float mass) {
			float dt = Time.fixedDeltaTime;
			switch (mode) {
				case ForceMode.Force: return amount * (dt / mass);
				case ForceMode.Acceleration: return amount * dt;
				case ForceMode.Impulse: return amount / mass;
				default: return amount;
			}
		}

		// Kinematic bodies take no forces, as in Unity.
		public void AddForce(Vector3 force, ForceMode mode) {
			// The change lands in velocity at once, so reading velocity right after shows it;
			// Unity applies added forces during the next physics step.
			if (!m_IsKinematic) m_Velocity += Change(force, mode, m_Mass);
		}

		public void AddTorque(Vector3 torque, ForceMode mode) {
			// Scales by mass like a force; Unity divides torque by the body's inertia instead.
			if (!m_IsKinematic) m_AngularVelocity += Change(torque, mode, m_Mass);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
		}

		// A push away from the explosion, full at its centre and none at the radius (a radius of 0 reaches
		// everywhere at full force); the push comes from upwardsModifier below the explosion, lifting the body.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
			// Distance and direction are taken from the transform's position, and no turn results;
			// Unity measures from the explosion to the body's colliders and pushes at that point,
			// which can also spin the body.
			Vector3 target = transform.position;
			float falloff = 1f;
			if (explosionRadius > 0f) {
				float distance = Vector3.Distance(target, explosionPosition);
				if (distance >= explosionRadius) return;
				falloff = 1f - distance / explosionRadius;
			}
			Vector3 away = target - (explosionPosition - Vector3.up * upwardsModifier);
			Vector3 direction = away.sqrMagnitude > 0f ? away.normalized : Vector3.up;
			AddForce(direction * (explosionForce * falloff), mode);
		}

		/// <summary>
		/// Moves the transform at once; Unity carries the move out in the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }

		public void Sleep() {
			m_Velocity = Vector3.zero;
			m_AngularVelocity = Vector3.zero;
		}

		// One fixed step: drag, then the move and the turn, less the frozen axes.
		internal void Integrate(float dt) {
			if (m_Drag > 0f) m_Velocity *= Mathf.Clamp01(1f - m_Drag * dt);
			Vector3 move = m_Velocity * dt;
			if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0f;
			if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0f;
			if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0f;
			transform.position += move;
			Vector3 spin = m_AngularVelocity;
			if (((int)m_Constraints & 16) != 0) spin.x = 0f;
			if (((int)m_Constraints & 32) != 0) spin.y = 0f;
			if (((int)m_Constraints & 64) != 0) spin.z = 0f;
			float rate = spin.magnitude;
			if (rate > 0f) transform.rotation = Quaternion.AngleAxis(rate * dt * Mathf.Rad2Deg, spin / rate) * transform.rotation;
		}
	}

	// --- contacts -------------------------------------------------------------------------------

	public struct ContactPoint {
		public Vector3 point;
	}

	// What a collision message carries: the other body as Unity reports it, one contact point.
	public class Collision {
		readonly ContactPoint[] m_Contacts;

		internal Collision(Collider other, Vector3 relativeVelocity, Vector3 point) {
			collider = other;
			rigidbody = other.attachedRigidbody;
			gameObject = rigidbody != null ? rigidbody.gameObject : other.gameObject;
			this.relativeVelocity = relativeVelocity;
			m_Contacts = new[] { new ContactPoint { point = point } };
		}

		public GameObject gameObject { get; }
		public Transform transform { get { return gameObject.transform; } }
		/// <summary>
		/// collider and rigidbody are internal here, though Unity makes them public.
		/// </summary>
		internal Collider collider { get; }
		internal Rigidbody rigidbody { get; }
		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get { return (ContactPoint[])m_Contacts.Clone(); } }

		public int GetContacts(ContactPoint[] contacts) {
			int n = System.Math.Min(contacts.Length, m_Contacts.Length);
			System.Array.Copy(m_Contacts, contacts, n);
			return n;
		}
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}

	// --- queries and the fixed step -------------------------------------------------------------

	public static class Physics {
		const int DefaultRaycastLayers = ~(1 << 2);
		const int AllLayers = ~0;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			return Cast(origin, direction, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal, Vector3.zero, false, null, out hitInfo);
		}

		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance) {
			return BoxCast(center, halfExtents, direction, out hitInfo, orientation, maxDistance, DefaultRaycastLayers);
		}

		// The box keeps its axes: each collider's bounds grow by halfExtents and a ray goes from center.
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask) {
			Vector3 grow = new Vector3(Mathf.Abs(halfExtents.x), Mathf.Abs(halfExtents.y), Mathf.Abs(halfExtents.z));
			return Cast(center, direction, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal, grow, true, null, out hitInfo);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return OverlapSphere(position, radius, AllLayers, QueryTriggerInteraction.UseGlobal);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction) {
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Engine.FindAll<Collider>()) {
				if (!Eligible(c, layerMask, queryTriggerInteraction)) continue;
				// Only spheres are tested exactly; any other collider counts once the query sphere
				// reaches its world axis-aligned bounds, which can take in colliders Unity would
				// not report.
				if (c is SphereCollider sphere) {
					float reach = radius + sphere.worldRadius;
					if ((sphere.worldCenter - position).sqrMagnitude <= reach * reach) found.Add(c);
				} else if ((c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		// Wheels are left out of the queries (their ground ray is their only contact).
		static bool Eligible(Collider c, int layerMask, QueryTriggerInteraction query) {
			if (c is WheelCollider) return false;
			if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
			// UseGlobal counts as Collide here, since only Ignore drops triggers; that matches
			// Unity only while Physics.queriesHitTriggers keeps its default of true.
			return !(c.isTrigger && query == QueryTriggerInteraction.Ignore);
		}

		// The nearest collider the ray (or the box of half size grow, when sweep) meets within maxDistance;
		// colliders the ray starts inside are not met. owner's own body (a wheel's car) is skipped.
		internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction query,
			Vector3 grow, bool sweep, Collider owner, out RaycastHit hitInfo) {
			hitInfo = default(RaycastHit);
			if (direction.sqrMagnitude == 0f) return false;
			Vector3 dir = direction.normalized;
			Rigidbody ownerBody = owner != null ? owner.attachedRigidbody : null;
			bool any = false;
			float best = maxDistance;
			foreach (Collider c in Engine.FindAll<Collider>()) {
				if (!Eligible(c, layerMask, query) || c == owner) continue;
				if (ownerBody != null && c.attachedRigidbody == ownerBody) continue;
				float t;
				Vector3 normal, point;
				if (!sweep && c is SphereCollider sphere) {
					Vector3 center = sphere.worldCenter;
					if (!RaySphere(origin, dir, center, sphere.worldRadius, out t)) continue;
					point = origin + dir * t;
					normal = (point - center).normalized;
				} else {
					// Every collider but a sphere is met at its world axis-aligned bounds, so a
					// rotated box or a capsule is hit before its true surface and normal always
					// lies along a world axis; Unity hits the real shape.
					Bounds b = c.bounds;
					Bounds target = sweep ? new Bounds(b.center, b.size + grow * 2f) : b;
					if (!RayBox(origin, dir, target, out t, out normal)) continue;
					point = sweep ? b.ClosestPoint(origin + dir * t) : origin + dir * t;
				}
				if (t > best) continue;
				best = t;
				any = true;
				hitInfo = new RaycastHit { collider = c, point = point, normal = normal, distance = t };
			}
			return any;
		}

		// Slab test; false when the box is behind or the ray starts inside it. normal is the face entered.
		static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal) {
			t = 0f;
			normal = Vector3.zero;
			Vector3 lo = b.min, hi = b.max;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int nearAxis = -1;
			float nearSign = 0f;
			for (int axis = 0; axis < 3; axis++) {
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
				float ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
				if (Mathf.Abs(da) < 1e-9f) {
					if (oa < la || oa > ha) return false;
					continue;
				}
				float enter = ((da > 0f ? la : ha) - oa) / da;
				float exit = ((da > 0f ? ha : la) - oa) / da;
				if (enter > near) { near = enter; nearAxis = axis; nearSign = da > 0f ? -1f : 1f; }
				if (exit < far) far = exit;
			}
			if (nearAxis < 0 || near < 0f || near > far) return false;
			t = near;
			normal = new Vector3(nearAxis == 0 ? nearSign : 0f, nearAxis == 1 ? nearSign : 0f, nearAxis == 2 ? nearSign : 0f);
			return true;
		}

		// false when the sphere is behind, missed, or holds the ray's origin.
		static bool RaySphere(Vector3 o, Vector3 d, Vector3 center, float radius, out float t) {
			t = 0f;
			Vector3 m = o - center;
			float b = Vector3.Dot(m, d);
			float c = m.sqrMagnitude - radius * radius;
			if (c < 0f) return false;
			float disc = b * b - c;
			if (disc < 0f) return false;
			t = -b - Mathf.Sqrt(disc);
			return t >= 0f;
		}

		// After each FixedUpdate pass: non-kinematic bodies on active objects move by their velocities.
		internal static void Simulate(float dt) {
			foreach (Rigidbody body in Engine.FindAll<Rigidbody>())
				if (!body.isKinematic && !body.destroyed) body.Integrate(dt);
		}
	}
}
