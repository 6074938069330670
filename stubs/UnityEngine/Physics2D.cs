// Stand-in for the Unity engine (not the engine itself): 2D colliders, ray casts, overlaps and
// trigger messages. Plain geometry on the x/y plane, without rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		static int lastId;
		internal readonly int id = ++lastId;
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>The outline in world space.</summary>
		internal virtual Vector2[] WorldPoints() { return new Vector2[0]; }

		public Bounds bounds
		{
			get
			{
				Vector2[] p = WorldPoints();
				float minX = p.Min(v => v.x), maxX = p.Max(v => v.x), minY = p.Min(v => v.y), maxY = p.Max(v => v.y);
				return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, transform.position.z), new Vector3(maxX - minX, maxY - minY, 0));
			}
		}

		protected Vector2 ToWorld(Vector2 local)
		{
			Vector3 s = transform.lossyScale;
			Vector3 p = transform.position;
			return new Vector2(p.x + (local.x + offset.x) * s.x, p.y + (local.y + offset.y) * s.y);
		}

		public bool OverlapPoint(Vector2 point) { return Geometry.Inside(point, WorldPoints()); }

		/// <summary>Fills results with the other colliders that overlap this one; triggers only when the filter says so.</summary>
		public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
		{
			int count = 0;
			foreach (Collider2D other in Physics2D.Colliders())
			{
				if (count == results.Length) break;
				if (other == this || (other.isTrigger && !contactFilter.useTriggers)) continue;
				if (Geometry.Overlap(WorldPoints(), other.WorldPoints())) results[count++] = other;
			}
			return count;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2[] WorldPoints()
		{
			float w = size.x / 2, h = size.y / 2;
			return new[] { ToWorld(new Vector2(-w, -h)), ToWorld(new Vector2(w, -h)), ToWorld(new Vector2(w, h)), ToWorld(new Vector2(-w, h)) };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];

		internal override Vector2[] WorldPoints() { return points.Select(ToWorld).ToArray(); }
	}

	public struct ContactFilter2D
	{
		public bool useTriggers;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		internal static Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();

		/// <summary>The enabled colliders on active objects in the scene.</summary>
		internal static List<Collider2D> Colliders()
		{
			return EngineHost.objects.Where(o => o.InScene && o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
		}

		/// <summary>Every collider the segment crosses or starts in, nearest first, triggers included.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
		{
			Vector2 end = origin + direction * (distance / direction.magnitude);
			var hits = new List<KeyValuePair<float, Collider2D>>();
			foreach (Collider2D c in Colliders())
			{
				float t = Geometry.SegmentEntry(origin, end, c.WorldPoints());
				if (t >= 0) hits.Add(new KeyValuePair<float, Collider2D>(t, c));
			}
			return hits.OrderBy(h => h.Key).Select(h => new RaycastHit2D { collider = h.Value }).ToArray();
		}

		/// <summary>Exit for the pairs that parted, then Enter or Stay for each overlapping pair of which one at least is a trigger.</summary>
		internal static void UpdateTriggers()
		{
			List<Collider2D> all = Colliders();
			List<Vector2[]> points = all.Select(c => c.WorldPoints()).ToList();
			List<Bounds> box = all.Select(c => c.bounds).ToList();
			var now = new Dictionary<long, Collider2D[]>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					Vector3 gap = box[i].center - box[j].center, reach = (box[i].size + box[j].size) * 0.5f;
					if (Math.Abs(gap.x) <= reach.x && Math.Abs(gap.y) <= reach.y && Geometry.Overlap(points[i], points[j]))
						now[Math.Min(a.id, b.id) * 1000000L + Math.Max(a.id, b.id)] = new[] { a, b };
				}
			var before = contacts;
			contacts = now;
			foreach (var pair in before)
				if (!now.ContainsKey(pair.Key) && !pair.Value[0].destroyed && !pair.Value[1].destroyed)
					Notify(pair.Value, "OnTriggerExit2D");
			foreach (var pair in now)
				Notify(pair.Value, before.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
		}

		/// <summary>Exit at once for the pairs that lost a switched-off collider or a deactivated object.</summary>
		internal static void ExitSwitchedOff()
		{
			List<Collider2D> on = Colliders();
			foreach (var pair in contacts.Where(p => !on.Contains(p.Value[0]) || !on.Contains(p.Value[1])).ToList())
			{
				contacts.Remove(pair.Key);
				if (!pair.Value[0].destroyed && !pair.Value[1].destroyed) Notify(pair.Value, "OnTriggerExit2D");
			}
		}

		/// <summary>The message goes to the scripts of each side that still stands in an active object.</summary>
		static void Notify(Collider2D[] pair, string message)
		{
			for (int k = 0; k < 2; k++)
				if (!pair[k].destroyed && pair[k].gameObject.activeInHierarchy)
					foreach (MonoBehaviour b in pair[k].gameObject.components.OfType<MonoBehaviour>().ToList())
						EngineHost.Send(b, message, pair[1 - k]);
		}
	}

	static class Geometry
	{
		public static bool Inside(Vector2 p, Vector2[] poly)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside;
		}

		/// <summary>Where along the segment (0..1) it first meets the outline; 0 when it starts inside, -1 when it misses.</summary>
		public static float SegmentEntry(Vector2 a, Vector2 b, Vector2[] poly)
		{
			if (Inside(a, poly)) return 0;
			float best = -1;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
			{
				float t = Cross(a, b, poly[j], poly[i]);
				if (t >= 0 && (best < 0 || t < best)) best = t;
			}
			return best;
		}

		/// <summary>The fraction along a-b where it crosses c-d, or -1.</summary>
		static float Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
		{
			Vector2 r = b - a, s = d - c;
			float den = r.x * s.y - r.y * s.x;
			if (Math.Abs(den) < 1e-9f) return -1;
			float t = ((c.x - a.x) * s.y - (c.y - a.y) * s.x) / den;
			float u = ((c.x - a.x) * r.y - (c.y - a.y) * r.x) / den;
			return t >= 0 && t <= 1 && u >= 0 && u <= 1 ? t : -1;
		}

		public static bool Overlap(Vector2[] p, Vector2[] q)
		{
			if (p.Length == 0 || q.Length == 0) return false;
			if (p.Max(v => v.x) < q.Min(v => v.x) || q.Max(v => v.x) < p.Min(v => v.x)
				|| p.Max(v => v.y) < q.Min(v => v.y) || q.Max(v => v.y) < p.Min(v => v.y)) return false;
			if (p.Length == 4 && q.Length == 4 && IsBox(p) && IsBox(q)) return true;
			if (p.Any(v => Inside(v, q)) || q.Any(v => Inside(v, p))) return true;
			for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
				for (int k = 0, l = q.Length - 1; k < q.Length; l = k++)
					if (Cross(p[j], p[i], q[l], q[k]) >= 0) return true;
			return false;
		}

		static bool IsBox(Vector2[] p) { return p[0].y == p[1].y && p[1].x == p[2].x && p[2].y == p[3].y && p[3].x == p[0].x; }
	}
}
