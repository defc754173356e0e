/*
 * Keeps a mesh matching this object's PolygonCollider2D points after snapping them to a SnapSize
 * grid. The script also runs outside play mode. In play, Start snaps once, swaps the polygon
 * collider for an edge collider along the closed outline, and builds the mesh once. In the editor,
 * Update re-snaps and rebuilds the mesh every frame using Triangulation.Triangulate.
 */
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class PolyScript : MonoBehaviour {
	public float SnapSize = 0.5f;

	PolygonCollider2D polygonCollider;
	MeshFilter meshFilter;
	
	void Start () {
		polygonCollider = GetComponent<PolygonCollider2D> ();
		meshFilter = GetComponent<MeshFilter> ();

		if (meshFilter.sharedMesh == null) {
			meshFilter.sharedMesh = new Mesh ();
		}
		
		if (Application.isPlaying) {
			polygonCollider.points = polygonCollider.points.Select (p => new Vector2 (snap (p.x), snap (p.y))).ToArray ();
			Vector2[] points = new Vector2[polygonCollider.points.Length + 1];
			polygonCollider.points.CopyTo (points, 0);
			// An edge collider is an open chain, so the first point is repeated to close the
			// outline.
			points [polygonCollider.points.Length] = polygonCollider.points [0];
			
			EdgeCollider2D edgeCollider = gameObject.AddComponent<EdgeCollider2D> ();
			edgeCollider.points = points;
			
			// Collisions then come only from the outline, not from the filled area.
			polygonCollider.enabled = false;

			meshFilter.sharedMesh.vertices = polygonCollider.points.Select (v => new Vector3 (v.x, v.y)).ToArray ();
			// The UVs equal the point coordinates, so a texture repeats once per world unit.
			meshFilter.sharedMesh.uv = polygonCollider.points.ToArray ();
			meshFilter.sharedMesh.triangles = Triangulation.Triangulate (polygonCollider.points.ToList ());
		}
	}

	void Update () {
		// isEditor is also true while playing inside the editor, so this rebuild runs then as
		// well.
		if (Application.isEditor) {
			polygonCollider.points = polygonCollider.points.Select (p => new Vector2 (snap (p.x), snap (p.y))).ToArray ();
			
			// Clearing first keeps old triangle indices from pointing past a shorter vertex array.
			meshFilter.sharedMesh.Clear ();
			meshFilter.sharedMesh.vertices = polygonCollider.points.Select (v => new Vector3 (v.x, v.y)).ToArray ();
			meshFilter.sharedMesh.uv = polygonCollider.points.ToArray ();
			meshFilter.sharedMesh.triangles = Triangulation.Triangulate (polygonCollider.points.ToList ());
		}
	}

	float snap (float x) {
		// For example, with SnapSize 0.5, x = 1.3 gives Round(2.6) = 3, which is 1.5.
		return SnapSize * Mathf.Round (x / SnapSize);
	}
}
