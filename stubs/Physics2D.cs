// Stand-in for Unity's 2D physics, triggers only: box colliders, and after each frame's updates OnTriggerEnter2D and
// OnTriggerExit2D for every pair of active colliders on different objects that starts or stops overlapping.
// BoxCollider (3D) only holds its size.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider2D : Component { }

	public class BoxCollider2D : Collider2D {
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);

		// The box is the world position plus the offset, plus and minus half the size.
		internal bool Overlaps(BoxCollider2D other) {
			Vector3 a = transform.position, b = other.transform.position;
			return Math.Abs(a.x + offset.x - b.x - other.offset.x) * 2 < size.x + other.size.x
				&& Math.Abs(a.y + offset.y - b.y - other.offset.y) * 2 < size.y + other.size.y;
		}
	}

	public class BoxCollider : Component {
		public Vector3 size;
	}

	static class Contacts {
		static HashSet<(BoxCollider2D, BoxCollider2D)> pairs = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		internal static void Step() {
			List<BoxCollider2D> all = Engine.Objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.Alive).ToList();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					if (all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
				}
			}
			var started = now.Where(p => !pairs.Contains(p)).ToList();
			var ended = pairs.Where(p => !now.Contains(p)).ToList();
			pairs = now;
			foreach (var p in started) Tell(p, "OnTriggerEnter2D");
			foreach (var p in ended) Tell(p, "OnTriggerExit2D");
		}

		internal static void Leave(GameObject go) {
			foreach (var p in pairs.Where(p => p.Item1.gameObject == go || p.Item2.gameObject == go).ToList()) {
				pairs.Remove(p);
				Tell(p, "OnTriggerExit2D");
			}
		}

		internal static void Clear() { pairs.Clear(); }

		static void Tell((BoxCollider2D a, BoxCollider2D b) pair, string message) {
			pair.a.gameObject.Broadcast(message, pair.b);
			pair.b.gameObject.Broadcast(message, pair.a);
		}
	}
}
