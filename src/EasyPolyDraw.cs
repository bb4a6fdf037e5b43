/*
 * Builds a flat mesh for the MeshFilter from the outline of the PolygonCollider2D on the same
 * object. It does this once on Start in play mode and, in the editor, each time the update flag is
 * set. Both paths look up the three sibling components lazily before BuildMesh reads the collider
 * points.
 */
using UnityEngine;

[ExecuteInEditMode] 

public class EasyPolyDraw : MonoBehaviour {
	

	private PolygonCollider2D polyCollider;
	private MeshRenderer meshRenderer;
	private MeshFilter meshFilter;

    public bool update;
        public float textureScale = 1;

	// Use this for initialization
	void Start () {
		if(Application.isPlaying) {
			if(polyCollider == null) {
				polyCollider = this.GetComponent<PolygonCollider2D>();
			}
			
			if(meshFilter == null) {
				meshFilter = this.GetComponent<MeshFilter>();
			}
			
			if(meshRenderer == null) {
				meshRenderer = this.GetComponent<MeshRenderer>();
			}
			BuildMesh();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!Application.isPlaying) {

			if(polyCollider == null) {
				polyCollider = this.GetComponent<PolygonCollider2D>();
			}
			
			if(meshFilter == null) {
				meshFilter = this.GetComponent<MeshFilter>();
			}
			
			if(meshRenderer == null) {
				meshRenderer = this.GetComponent<MeshRenderer>();
			}

			// Clearing the flag after one rebuild makes the inspector checkbox act as a one-shot
			// button rather than rebuilding every editor frame.
			if(update) {
				BuildMesh();
				update = false;
			}
		}
	}

	private void BuildMesh() {
		
		Vector2[] vectors2D = polyCollider.points;
		
		Triangulator tr = new Triangulator (vectors2D);
		int[] triangles = tr.Triangulate();
		
		Vector3[] vectors3D = new Vector3[vectors2D.Length];
		
		for(int i = 0; i < vectors3D.Length; i++) {
			vectors3D[i] = new Vector3(vectors2D[i].x, vectors2D[i].y, 0);
		}
		
		Vector2[] newUVs = new Vector2[vectors2D.Length];
		for(int i = 0; i < newUVs.Length; i++) {
                
            // UVs are the local x and y scaled directly, so with textureScale 1 a point at (2, 3)
            // maps to UV (2, 3) and the texture repeats once per unit.
            newUVs[i] = new Vector2(vectors3D[i].x * textureScale, vectors3D[i].y * textureScale);
		}
		
		
		Mesh msh = new Mesh();
		msh.vertices = vectors3D;
		msh.triangles = triangles;
		msh.RecalculateNormals();
		msh.RecalculateBounds();

        msh.uv = newUVs;

		meshFilter.mesh = msh; 
		
		
	}
	
}
