// Stand-in for the Unity engine's 2D physics (UnityEngine): colliders as boxes or circles, rigidbodies
// moved by their velocity, trigger enter messages, and line, circle and point queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal Vector2 center => (Vector2)transform.position + offset;
		internal override bool Message(string method, object value = null)
		{
			if (method == "OnDisable") Physics2D.touching.RemoveWhere(p => p.Item1 == this || p.Item2 == this);
			return false;
		}
		internal virtual Vector2 half => Vector2.zero;
		internal virtual float radius2D => -1;
		/// <summary>Whether a circle (a point when r is 0) touches this collider.</summary>
		internal bool Touches(Vector2 p, float r)
		{
			Vector2 c = center;
			if (radius2D >= 0) return (p - c).magnitude <= radius2D + r;
			float dx = Math.Max(Math.Abs(p.x - c.x) - half.x, 0), dy = Math.Max(Math.Abs(p.y - c.y) - half.y, 0);
			return dx * dx + dy * dy <= r * r;
		}
		internal bool Touches(Collider2D o)
		{
			if (o.radius2D >= 0) return Touches(o.center, o.radius2D);
			if (radius2D >= 0) return o.Touches(center, radius2D);
			Vector2 d = center - o.center;
			return Math.Abs(d.x) <= half.x + o.half.x && Math.Abs(d.y) <= half.y + o.half.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 half => size * 0.5f;
	}

	/// <summary>Stand-in: a polygon collider is the box of its size.</summary>
	public class PolygonCollider2D : BoxCollider2D { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float radius2D => radius;
	}

	public class Rigidbody2D : Component
	{
		/// <summary>
		/// Unlike Unity, no gravity, drag or collision response acts on this body: Simulate only
		/// moves it by its velocity times the fixed step.
		/// </summary>
		public Vector2 velocity;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D h) => h.collider;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public static class Physics2D
	{
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Colliders(int mask = -1) => Host.Objects.Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
			.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

		/// <summary>One fixed step: bodies move by their velocity, then new overlaps send OnTriggerEnter2D.</summary>
		internal static void Simulate()
		{
			foreach (var b in Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b))
				b.transform.position += (Vector3)(b.velocity * Time.fixedDeltaTime);
			var all = Colliders();
			var now = new HashSet<(Collider2D, Collider2D)>();
			// Unlike Unity, a trigger pair here needs no Rigidbody2D on either object and ignores
			// the layer collision matrix.
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Touches(all[j]))
						now.Add((all[i], all[j]));
			var entered = now.Where(p => !touching.Contains(p)).ToList();
			touching = now;
			foreach (var (a, b) in entered)
			{
				if (Live(a) && Live(b)) a.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
				if (Live(a) && Live(b)) b.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool Live(Collider2D c) => c && c.enabled && c.gameObject.activeInHierarchy;

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -1)
		{
			var all = Colliders(layerMask);
			float length = (end - start).magnitude;
			// Unity casts exactly and reports the hit point and distance; here points 0.05 units
			// apart are tested, and the hit holds only the collider.
			for (float d = 0; ; d = Math.Min(d + 0.05f, length))
			{
				Vector2 p = start + (end - start).normalized * d;
				var c = all.FirstOrDefault(x => x.Touches(p, 0));
				if (c || d >= length) return new RaycastHit2D { collider = c };
			}
		}

		/// <summary>A zero direction (a camera's forward ray seen in 2D) tests the origin point alone.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
			=> Linecast(origin, origin + direction.normalized * 100);

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
			=> Colliders(layerMask).FirstOrDefault(c => c.Touches(point, radius));
	}
}
