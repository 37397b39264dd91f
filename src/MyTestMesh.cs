/*
 * Builds a single-triangle mesh at startup and assigns it to the MeshFilter, moving the object to
 * the world origin.
 */
using UnityEngine;

public class MyTestMesh : MonoBehaviour {

	// Use this for initialization
	void Start () {

		Vector3[] newVertices = {
			new Vector3(-1f,1f,0f),
			new Vector3(1f,1f,0f),
			new Vector3(-2f,-1f,0f)
		};
		// Each vertex maps to a texture corner, so the texture is sheared toward the offset third
		// vertex.
		Vector2[] newUV = {
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(0, 0)
		};
		int[] newTriangles = {0,1,2};

		Mesh mesh = new Mesh();
		mesh.vertices = newVertices;
		mesh.uv = newUV;
		mesh.triangles = newTriangles;
		transform.position = new Vector3(0,0,0);
		gameObject.GetComponent<MeshFilter>().mesh = mesh;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
