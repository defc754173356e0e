using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Triangulation {
	// Ear clipping: the triangles, three indices into points each, wound clockwise as the camera sees them.
	public static int[] Triangulate (List<Vector2> points) {
		List<int> left = Enumerable.Range (0, points.Count).ToList ();
		float area = 0;
		for (int i = 2; i < points.Count; i++) {
			area += cross (points [0], points [i - 1], points [i]);
		}
		// A counter-clockwise outline is walked backwards, so every ear of a clockwise walk has a
		// negative cross.
		if (area > 0) {
			left.Reverse ();
		}

		List<int> triangles = new List<int> ();
		// misses counts steps since the last ear; a full round without one ends the loop. Fewer
		// than three points give no triangles.
		for (int i = 0, misses = 0; left.Count > 2 && misses < left.Count; i++, misses++) {
			int n = left.Count;
			int a = left [(i + n - 1) % n], b = left [i % n], c = left [(i + 1) % n];
			// inside counts points on an edge, so such a point also blocks the ear.
			if (cross (points [a], points [b], points [c]) < 0 && !left.Any (p => p != a && p != b && p != c && inside (points [p], points [a], points [b], points [c]))) {
				triangles.AddRange (new[] { a, b, c });
				left.Remove (b);
				misses = -1;
			}
		}
		return triangles.ToArray ();
	}

	// Twice the area of abc: above 0 when it runs counter-clockwise.
	static float cross (Vector2 a, Vector2 b, Vector2 c) {
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	static bool inside (Vector2 p, Vector2 a, Vector2 b, Vector2 c) {
		return cross (a, b, p) <= 0 && cross (b, c, p) <= 0 && cross (c, a, p) <= 0;
	}
}
