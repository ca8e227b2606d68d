// Stand-in for Unity 4's 2D physics: axis-aligned box trigger colliders, OnTriggerEnter2D/OnTriggerStay2D,
// OverlapPoint and Physics2D.Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		internal virtual void Bounds(out Vector2 min, out Vector2 max)
		{
			min = max = transform.position;
		}

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		public bool OverlapPoint(Vector2 point)
		{
			Vector2 min, max;
			if (!Live) return false;
			Bounds(out min, out max);
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center { get; set; }

		public Vector2 size { get; set; } = new Vector2(1, 1);

		/// <summary>
		/// Boxes stay axis-aligned here, and rotation is ignored, whereas in Unity a BoxCollider2D
		/// turns with its transform.
		/// </summary>
		internal override void Bounds(out Vector2 min, out Vector2 max)
		{
			Vector3 s = transform.lossyScale;
			Vector2 c = transform.TransformPoint(center);
			float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
			min = new Vector2(c.x - hx, c.y - hy);
			max = new Vector2(c.x + hx, c.y + hy);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Colliders()
		{
			return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live).ToList();
		}

		/// <summary>Each frame: OnTriggerEnter2D once when two colliders start to overlap, OnTriggerStay2D while they do.</summary>
		internal static void Simulate()
		{
			List<Collider2D> all = Colliders();
			Vector2[] min = new Vector2[all.Count], max = new Vector2[all.Count];
			for (int i = 0; i < all.Count; i++) all[i].Bounds(out min[i], out max[i]);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			// Any two live colliders on different objects get trigger messages here, with no need
			// for the Rigidbody2D or isTrigger that Unity requires, and OnTriggerExit2D is never
			// sent, unlike in Unity.
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if (min[i].x <= max[j].x && min[j].x <= max[i].x && min[i].y <= max[j].y && min[j].y <= max[i].y && all[i].gameObject != all[j].gameObject)
						now.Add((all[i], all[j]));
			foreach ((Collider2D a, Collider2D b) in now)
			{
				string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Send(a, message, b);
				Send(b, message, a);
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Send(Collider2D to, string message, Collider2D other)
		{
			if (!to.Live || !other) return;
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && mb.enabled && mb.awoken && !mb.destroyed) Engine.Invoke(mb, message, other, false);
		}

		/// <summary>The first collider in layerMask that a ray from origin along direction meets within distance.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Collider2D best = null;
			float bestT = float.MaxValue;
			foreach (Collider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector2 min, max;
				c.Bounds(out min, out max);
				float t0 = 0, t1 = distance;
				if (!Slab(origin.x, direction.x, min.x, max.x, ref t0, ref t1) || !Slab(origin.y, direction.y, min.y, max.y, ref t0, ref t1)) continue;
				if (t0 < bestT) { bestT = t0; best = c; }
			}
			return new RaycastHit2D { collider = best };
		}

		static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			t0 = Math.Max(t0, Math.Min(a, b));
			t1 = Math.Min(t1, Math.Max(a, b));
			return t0 <= t1;
		}
	}
}
