// Stand-in for Unity's Physics: the fixed step moves rigidbodies (gravity, drag, velocity), pushes
// their solid colliders out of static ones along the shallowest axis, sends OnTriggerEnter/Exit
// when a rigidbody's collider starts or stops overlapping a trigger, and Raycast hits the boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct RaycastHit {
		public Collider collider { get; set; }
		/// <summary>
		/// Gives the collider's own transform even when its rigidbody sits on a parent; Unity's
		/// RaycastHit.transform gives the rigidbody's transform in that case. Unlike Unity's hit,
		/// this one carries no point, normal or distance.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { gravity = new Vector3(0f, -9.81f, 0f); touching.Clear(); }

		class Shape { internal Collider c; internal Rigidbody rb; internal Vector3 min, max; internal void Fit() { c.Box(out min, out max); } }
		static List<Shape> Shapes(bool bodies) {
			var l = new List<Shape>();
			foreach (GameObject g in Host.objects)
				if (!g.hDead && g.activeInHierarchy)
					foreach (Component c in g.components) {
						var k = c as Collider;
						if (k == null || !k.enabled) continue;
						var s = new Shape { c = k, rb = bodies ? k.attachedRigidbody : null };
						s.Fit();
						l.Add(s);
					}
			return l;
		}

		/// <summary>
		/// Dynamic rigidbodies never push each other apart here, and no OnCollisionEnter,
		/// OnCollisionStay or OnCollisionExit messages are sent. Move only separates a body from
		/// static colliders and kinematic bodies. Unity resolves contacts between dynamic bodies
		/// too and sends the collision messages.
		/// </summary>
		internal static void Step(float dt) {
			List<Shape> shapes = Shapes(true);
			var bodies = new HashSet<Rigidbody>();
			foreach (Shape s in shapes) if (s.rb != null && !s.rb.isKinematic) bodies.Add(s.rb);
			foreach (GameObject g in Host.objects)
				if (!g.hDead && g.activeInHierarchy)
					foreach (Component c in g.components) if (c is Rigidbody && !((Rigidbody)c).isKinematic) bodies.Add((Rigidbody)c);
			foreach (Rigidbody b in bodies) Move(b, dt, shapes);

			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			var live = new HashSet<Collider>();
			foreach (Shape s in shapes) { live.Add(s.c); if (s.rb != null) s.Fit(); }
			foreach (Shape a in shapes) {
				if (a.rb == null) continue;
				foreach (Shape o in shapes) {
					if (o.rb == a.rb || !(a.c.isTrigger || o.c.isTrigger)) continue;
					if (o.rb != null && a.c.GetInstanceID() > o.c.GetInstanceID()) continue;
					if (a.min.x < o.max.x && o.min.x < a.max.x && a.min.y < o.max.y && o.min.y < a.max.y && a.min.z < o.max.z && o.min.z < a.max.z)
						now.Add(new KeyValuePair<Collider, Collider>(a.c, o.c));
				}
			}
			foreach (KeyValuePair<Collider, Collider> p in touching)
				if (!now.Contains(p) && live.Contains(p.Key) && live.Contains(p.Value) && !p.Key.hDead && !p.Value.hDead) Tell(p, "OnTriggerExit");
			var was = touching;
			touching = now;
			foreach (KeyValuePair<Collider, Collider> p in now) if (!was.Contains(p)) Tell(p, "OnTriggerEnter");
		}

		static void Tell(KeyValuePair<Collider, Collider> p, string msg) {
			Notify(p.Key, p.Value, msg);
			Notify(p.Value, p.Key, msg);
		}
		static void Notify(Collider self, Collider other, string msg) {
			if (self.hDead) return;
			GameObject g = self.gameObject;
			Rigidbody rb = self.attachedRigidbody;
			foreach (Component c in g.components.ToArray()) if (c.hAwake) Host.Message(c, msg, other);
			if (rb != null && rb.gameObject != g) foreach (Component c in rb.gameObject.components.ToArray()) if (c.hAwake) Host.Message(c, msg, other);
		}

		static void Move(Rigidbody b, float dt, List<Shape> shapes) {
			Vector3 v = b.velocity;
			if (b.useGravity) v += gravity * dt;
			v *= Mathf.Clamp01(1f - b.drag * dt);
			RigidbodyConstraints k = b.constraints;
			if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			Transform t = b.transform;
			t.position += v * dt;
			Vector3 w = b.angularVelocity;
			// Any FreezeRotation bit stops all rotation here, while Unity freezes each rotation
			// axis on its own.
			if (w.sqrMagnitude > 0f && (k & RigidbodyConstraints.FreezeRotation) == 0) {
				t.rotation = Quaternion.AngleAxis(w.magnitude * Mathf.Rad2Deg * dt, w) * t.rotation;
				b.angularVelocity = w * Mathf.Clamp01(1f - b.angularDrag * dt);
			}
			foreach (Shape mine in shapes) {
				if (mine.rb != b || mine.c.isTrigger) continue;
				mine.Fit();
				foreach (Shape o in shapes) {
					if (o.c.isTrigger || o.rb == b || o.rb != null && !o.rb.isKinematic) continue;
					int axis = -1;
					float best = float.MaxValue, push = 0f;
					for (int i = 0; i < 3; i++) {
						float down = mine.max[i] - o.min[i], up = o.max[i] - mine.min[i];
						if (down <= 0f || up <= 0f) { axis = -1; break; }
						float d = Math.Min(down, up);
						if (d < best) { best = d; axis = i; push = down < up ? -down : up; }
					}
					if (axis < 0) continue;
					Vector3 shift = Vector3.zero;
					shift[axis] = push;
					t.position += shift;
					mine.Fit();
					if (v[axis] * push < 0f) v[axis] = 0f;
				}
			}
			b.velocity = v;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float nearest = maxDistance;
			bool found = false;
			foreach (Shape c in Shapes(false)) {
				if ((layerMask & (1 << c.c.gameObject.layer)) == 0) continue;
				Vector3 b0 = c.min, b1 = c.max;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = -1;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (d[i] == 0f) { if (origin[i] < b0[i] || origin[i] > b1[i]) near = float.PositiveInfinity; continue; }
					float t0 = (b0[i] - origin[i]) / d[i], t1 = (b1[i] - origin[i]) / d[i];
					if (t0 > t1) { float s = t0; t0 = t1; t1 = s; }
					if (t0 > near) { near = t0; axis = i; }
					far = Math.Min(far, t1);
				}
				if (axis < 0 || near > far || near < 0f || near > nearest) continue;
				nearest = near;
				found = true;
				hitInfo = new RaycastHit { collider = c.c };
			}
			return found;
		}
	}
}
