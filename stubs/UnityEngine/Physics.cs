// Stand-in for the Unity engine's 2D physics (UnityEngine): bodies move by their velocity, less what
// their constraints freeze; colliders have world bounds; overlap, ray and box-cast queries read the
// scene; triggers send enter, stay and exit. No gravity and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public RigidbodyConstraints2D constraints;
		public float gravityScale = 1;
		public bool isKinematic;

		public bool freezeRotation
		{
			get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
			set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal Vector2 Center => transform.position + Vector3.Scale(transform.lossyScale, offset);
		internal Vector2 Scale => new Vector2(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
		public abstract Bounds bounds { get; }

		/// <summary>The body this collider moves with: its own object's or its nearest parent's.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb)
						return rb;
				return null;
			}
		}

		internal virtual bool TouchesCircle(Vector2 c, float r)
		{
			Bounds b = bounds;
			float dx = Math.Max(b.min.x - c.x, Math.Max(0, c.x - b.max.x)), dy = Math.Max(b.min.y - c.y, Math.Max(0, c.y - b.max.y));
			return dx * dx + dy * dy <= r * r;
		}

		internal bool Touches(Collider2D other)
		{
			if (other is CircleCollider2D circle)
				return TouchesCircle(circle.Center, circle.Radius);
			if (this is CircleCollider2D mine)
				return other.TouchesCircle(mine.Center, mine.Radius);
			Bounds a = bounds, b = other.bounds;
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		/// <summary>
		/// The box stays axis-aligned however its object is rotated, unlike Unity's BoxCollider2D,
		/// which turns with its transform.
		/// </summary>
		public override Bounds bounds => new Bounds(Center, new Vector2(size.x * Scale.x, size.y * Scale.y));
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float Radius => radius * Math.Max(Scale.x, Scale.y);
		public override Bounds bounds => new Bounds(Center, new Vector2(2 * Radius, 2 * Radius));
		internal override bool TouchesCircle(Vector2 c, float r) => (c - Center).magnitude <= r + Radius;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static Collider2D[] Colliders() =>
			Engine.Live().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToArray();

		/// <summary>A collider on a layer of the mask that touches the circle, else null.</summary>
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
			Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.TouchesCircle(point, radius));

		/// <summary>
		/// RaycastAll and BoxCastAll take no layer mask here and always filter by
		/// DefaultRaycastLayers, whereas Unity's versions accept a mask as an optional argument.
		/// </summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) =>
			BoxCastAll(origin, Vector2.zero, 0, direction, distance);

		/// <summary>Every collider that the box, swept along direction for distance, crosses; nearest first. The stand-in turns no box: angle is unused.</summary>
		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
		{
			float length = direction.magnitude;
			Vector2 d = length > 0 ? direction * (1 / length) : Vector2.zero;
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders().Where(c => (DefaultRaycastLayers & (1 << c.gameObject.layer)) != 0))
			{
				Bounds b = c.bounds;
				Vector2 min = (Vector2)b.min - size * 0.5f, max = (Vector2)b.max + size * 0.5f;
				float enter = 0, exit = distance;
				if (!Slab(origin.x, d.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, d.y, min.y, max.y, ref enter, ref exit))
					continue;
				Vector2 at = origin + d * enter;
				at = new Vector2(Mathf.Clamp(at.x, b.min.x, b.max.x), Mathf.Clamp(at.y, b.min.y, b.max.y));
				hits.Add(new RaycastHit2D { collider = c, point = at, distance = enter });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
		{
			if (d == 0)
				return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}

		/// <summary>Moves the bodies, then sends trigger enter, stay and exit for pairs where one collider is a trigger and one has a body other than the other's.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Engine.Live().SelectMany(g => g.GetComponents<Rigidbody2D>()))
			{
				Vector3 p = rb.transform.position;
				if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) == 0)
					p.x += rb.velocity.x * dt;
				if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) == 0)
					p.y += rb.velocity.y * dt;
				rb.transform.position = p;
			}
			Collider2D[] all = Colliders();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider2D a = all[i], b = all[j];
					Rigidbody2D body = a.attachedRigidbody;
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && (body ?? b.attachedRigidbody) != null && body != b.attachedRigidbody && a.Touches(b))
						now.Add((a, b));
				}
			foreach (var pair in now)
				Tell(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
				if (pair.Item1 && pair.Item2)
					Tell(pair, "OnTriggerExit2D");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Tell((Collider2D a, Collider2D b) pair, string message)
		{
			Tell(pair.a, pair.b, message);
			Tell(pair.b, pair.a, message);
		}

		/// <summary>To the collider's object, and to its body's object where that differs.</summary>
		static void Tell(Collider2D to, Collider2D other, string message)
		{
			if (!to || !other)
				return;
			var targets = new List<GameObject> { to.gameObject };
			Rigidbody2D body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject)
				targets.Add(body.gameObject);
			// Disabled scripts are skipped here, unlike Unity, which sends trigger messages to
			// disabled MonoBehaviours too.
			foreach (GameObject go in targets)
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>().Where(m => m.enabled && go.activeInHierarchy))
					Engine.Send(mb, message, other);
		}
	}
}
