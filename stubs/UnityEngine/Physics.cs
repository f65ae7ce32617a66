// Stand-in for the Unity engine (UnityEngine, 4.x API): 2D bodies and box colliders, triggers,
// overlaps and the circle cast, and the 3D leftovers. Not a physics engine: bodies move by their
// velocity and are pushed out of solid colliders that have no body; nothing else is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;
	}

	public abstract class Collider2D : Behaviour {
		public bool isTrigger;
		public abstract Bounds bounds { get; }

		internal bool Live {
			get { return enabled && !destroyed && gameObject.activeInHierarchy; }
		}

		internal bool HasBody {
			get { return GetComponentInParent<Rigidbody2D>() != null; }
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		public override Bounds bounds {
			get { return new Bounds(transform.position, new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, 0)); }
		}
	}

	public struct RaycastHit2D {
		/// <summary>
		/// Only the collider is filled in this stub. Unity's hit also carries point, normal,
		/// distance and fraction.
		/// </summary>
		public Collider2D collider;
	}

	public struct LayerMask {
		public int value;

		public static implicit operator LayerMask(int value) {
			return new LayerMask { value = value };
		}

		public static string LayerToName(int layer) {
			return EngineHost.LayerNames[layer];
		}
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

		static List<Collider2D> Colliders(int layerMask) {
			List<Collider2D> found = new List<Collider2D>();
			foreach (Component c in EngineHost.components) {
				Collider2D collider = c as Collider2D;
				if (collider != null && collider.Live && (layerMask & (1 << c.gameObject.layer)) != 0)
					found.Add(collider);
			}
			return found;
		}

		static float Overlap(float minA, float maxA, float minB, float maxB) {
			return Math.Min(maxA, maxB) - Math.Max(minA, minB);
		}

		static bool Overlaps(Bounds a, Bounds b) {
			return Overlap(a.min.x, a.max.x, b.min.x, b.max.x) > 0 && Overlap(a.min.y, a.max.y, b.min.y, b.max.y) > 0;
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask) {
			Bounds area = new Bounds((pointA + pointB) * 0.5f, new Vector2(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y)));
			return Colliders(layerMask).FindAll(c => Overlaps(area, c.bounds)).ToArray();
		}

		public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results, int layerMask) {
			Collider2D[] found = OverlapAreaAll(pointA, pointB, layerMask);
			int count = Math.Min(found.Length, results.Length);
			Array.Copy(found, results, count);
			return count;
		}

		/// <summary>
		/// The circle is approximated by growing each box by the radius on every side. A ray
		/// through the grown corners therefore counts as a hit even where Unity's true circle would
		/// miss.
		/// </summary>
		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = distance;
			foreach (Collider2D c in Colliders(layerMask)) {
				Bounds b = c.bounds;
				float near = 0, far = nearest;
				if (Slab(origin.x, direction.x, b.min.x - radius, b.max.x + radius, ref near, ref far)
					&& Slab(origin.y, direction.y, b.min.y - radius, b.max.y + radius, ref near, ref far)) {
					nearest = near;
					hit.collider = c;
				}
			}
			return hit;
		}

		static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far) {
			if (Math.Abs(direction) < 1e-6f)
				return origin >= min && origin <= max;
			float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		// One physics step: bodies move, are pushed out of solid static colliders, and triggers are sent.
		internal static void Simulate(float dt) {
			List<Collider2D> all = Colliders(~0);
			List<Collider2D> walls = all.FindAll(c => !c.isTrigger && !c.HasBody);
			foreach (Component c in EngineHost.components.ToArray()) {
				Rigidbody2D body = c as Rigidbody2D;
				if (body == null || body.isKinematic || !body.gameObject.activeInHierarchy)
					continue;
				body.transform.position += (Vector3)(body.velocity * dt);
				foreach (Collider2D own in all) {
					if (own.gameObject != body.gameObject || own.isTrigger)
						continue;
					foreach (Collider2D wall in walls)
						PushOut(body, own, wall);
				}
			}

			HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
			List<Tuple<Collider2D, Collider2D>> entered = new List<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					if ((a.isTrigger || b.isTrigger) && (a.HasBody || b.HasBody) && Overlaps(a.bounds, b.bounds)) {
						Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
						touching.Add(pair);
						if (!contacts.Contains(pair))
							entered.Add(pair);
					}
				}
			}
			contacts = touching;
			// Only OnTriggerEnter2D is sent in this stub; Unity also sends OnTriggerStay2D and
			// OnTriggerExit2D.
			foreach (Tuple<Collider2D, Collider2D> pair in entered) {
				if (pair.Item1.Live && pair.Item2.Live) {
					SendTrigger(pair.Item1, pair.Item2);
					SendTrigger(pair.Item2, pair.Item1);
				}
			}
		}

		static void PushOut(Rigidbody2D body, Collider2D own, Collider2D wall) {
			Bounds a = own.bounds, b = wall.bounds;
			float x = Overlap(a.min.x, a.max.x, b.min.x, b.max.x), y = Overlap(a.min.y, a.max.y, b.min.y, b.max.y);
			if (x <= 0 || y <= 0)
				return;
			if (x < y) {
				body.transform.position += new Vector3(a.center.x < b.center.x ? -x : x, 0, 0);
				body.velocity.x = 0;
			} else {
				body.transform.position += new Vector3(0, a.center.y < b.center.y ? -y : y, 0);
				body.velocity.y = 0;
			}
		}

		static void SendTrigger(Collider2D to, Collider2D other) {
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour)
					EngineHost.Send((MonoBehaviour)c, "OnTriggerEnter2D", other);
		}

		internal static void Reset() {
			contacts.Clear();
		}
	}

	public abstract class Collider : Component {
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get { Vector3 s = transform.localScale; return new Bounds(transform.position, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z)); }
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;

		// A force over one frame on a body of mass 1.
		public void AddForce(Vector3 force) {
			velocity += force * Time.deltaTime;
		}
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}
}
