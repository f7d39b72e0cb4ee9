/*
 * Builds one vertex-coloured minimap mesh from five point arrays passed to DrawPoints. Each point
 * in the four unit arrays becomes an axis-aligned quad, small for the first pair and wide for the
 * second. Each quad is coloured by team, or clear when its y equals MiniMap.mini_OUT_OF_RANGE.
 * Base points become triangles coloured from a three-entry table. SetupMesh, run from Start,
 * fetches the mesh and sets the corner offsets, so it must run before any rebuild.
 */
using UnityEngine;

public class MeshTest : MonoBehaviour {

	public static MeshTest _instance;
	static float POINT_WIDTH = 3;
	static Color teamAcolor = Color.green;
	static Color teamBcolor = Color.red;
	static Color[] campColors = new Color[3] { teamBcolor, Color.yellow, teamAcolor };
	static Color transColor = Color.clear;

	Mesh mesh;

	Vector3 v1 = Vector3.zero;
	Vector3 v2 = Vector3.zero;
	Vector3 v1_2 = Vector3.zero;
	Vector3 v2_2 = Vector3.zero;
	Vector3 v3_1 = new Vector3(-8, -8, 0);
	Vector3 v3_2 = new Vector3(8, -8, 0);
	
	Vector2[] pointsA;
	Vector2[] pointsB;
	Vector2[] points2A;
	Vector2[] points2B;
	Vector2[] pointsBase;

	Vector3[] pointVertices;
	int[] pointTriangles;
	Color[] pointColors;

	int end;
	int idx;
	ushort i;
	Vector3 point;

	/// <summary>
	/// A newer component destroys the previous one and takes the static slot; OnDestroy clears the
	/// slot only if it still points here.
	/// </summary>
	void Awake ()
	{
		if (_instance != null && _instance != this) 
			Destroy(_instance);
			
		_instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		SetupMesh();
	}
	
	void OnDestroy ()	
	{
		if (_instance == this)
			_instance = null;
	}

	public void DrawPoints(Vector2[] teamAPoints, Vector2[] teamBPoints, Vector2[] teamAPoints2, Vector2[] teamBPoints2, Vector2[] basePoints)
	{
		pointsA = teamAPoints;
		pointsB = teamBPoints;
		points2A = teamAPoints2;
		points2B = teamBPoints2;
		pointsBase = basePoints;
		RebuildMesh();
	}

	void SetupMesh() 
	{
		this.gameObject.layer = LayerMask.NameToLayer("UI");
		mesh = this.GetComponent<MeshFilter>().mesh;
		
		// Rounds the triangle offsets up to whole units; the default -8 and 8 stay unchanged.
		v3_1.x = Mathf.CeilToInt(v3_1.x);
		v3_1.y = Mathf.CeilToInt(v3_1.y);
		v3_2.x = Mathf.CeilToInt(v3_2.x);
		v3_2.y = Mathf.CeilToInt(v3_2.y);
		
		// With v1 = (3, 3) and v2 = (-3, 3), point ± v1 and point ± v2 are the four corners of a 6
		// by 6 square.
		v1.x = v1.y = v2.y = POINT_WIDTH;
		v2.x = -POINT_WIDTH;
		
		// Tripling x gives 18 by 6 rectangles for the second pair of arrays.
		v1_2 = v1;
		v1_2.x *= 3;
		v2_2 = v2;
		v2_2.x *= 3;
        
		// The shader reads per-vertex colour and alpha, which lets clear vertices hide
		// out-of-range points.
		this.gameObject.GetComponent<Renderer>().material = new Material(Shader.Find("Transparent Vertex Colored"));
	}
	
	void RebuildMesh() 
	{
		mesh.Clear();

		idx = 0;
		// All five arrays must be set, even if empty. Each unit point takes 4 vertices and 6
		// indices, and each base point takes 3 of each; e.g. 3 unit points and 1 base point give
		// 15 vertices and 21 indices.
		end = pointsA.Length + pointsB.Length + points2A.Length + points2B.Length;

		pointVertices = new Vector3[4 * end + 3 * pointsBase.Length];
		pointTriangles = new int[6 * end + 3 * pointsBase.Length];
		pointColors = new Color[4 * end + 3 * pointsBase.Length];

		i = 0;
		while(i < pointsA.Length)
		{
			point = pointsA[i];

			// Corner order is top-left, bottom-left, top-right, bottom-right, and the index pass
			// below depends on it.
			pointVertices[idx] = (point + v2);
			pointVertices[idx + 1] = (point - v1);
			pointVertices[idx + 2] = (point + v1);
			pointVertices[idx + 3] = (point - v2);
            
			// Out-of-range points keep their geometry but get a fully clear colour.
			if (point.y == MiniMap.mini_OUT_OF_RANGE)
				pointColors[idx] = pointColors[idx + 1] = pointColors[idx + 2] = pointColors[idx + 3] = transColor;
			else
				pointColors[idx] = pointColors[idx + 1] = pointColors[idx + 2] = pointColors[idx + 3] = teamAcolor;
			
			idx += 4;
			++i;
		}

		i = 0;
		while(i < pointsB.Length)
		{
			point = pointsB[i];

			pointVertices[idx] = (point + v2);
			pointVertices[idx + 1] = (point - v1);
			pointVertices[idx + 2] = (point + v1);
			pointVertices[idx + 3] = (point - v2);
            
			if (point.y == MiniMap.mini_OUT_OF_RANGE)
				pointColors[idx] = pointColors[idx + 1] = pointColors[idx + 2] = pointColors[idx + 3] = transColor;
			else
				pointColors[idx] = pointColors[idx + 1] = pointColors[idx + 2] = pointColors[idx + 3] = teamBcolor;
			
			idx += 4;
			++i;
		}

		i = 0;
		while (i < points2A.Length)
		{
			point = points2A[i];

			pointVertices[idx] = (point + v2_2);
			pointVertices[idx + 1] = (point - v1_2);
			pointVertices[idx + 2] = (point + v1_2);
			pointVertices[idx + 3] = (point - v2_2);
			
			if (point.y == MiniMap.mini_OUT_OF_RANGE)
				pointColors[idx] = pointColors[idx + 1] = pointColors[idx + 2] = pointColors[idx + 3] = transColor;
			else
				pointColors[idx] = pointColors[idx + 1] = pointColors[idx + 2] = pointColors[idx + 3] = teamAcolor;
			
			idx += 4;
			++i;
		}

		i = 0;
		while (i < points2B.Length)
		{
			point = points2B[i];

			pointVertices[idx] = (point + v2_2);
			pointVertices[idx + 1] = (point - v1_2);
			pointVertices[idx + 2] = (point + v1_2);
			pointVertices[idx + 3] = (point - v2_2);
			
			if (point.y == MiniMap.mini_OUT_OF_RANGE)
				pointColors[idx] = pointColors[idx + 1] = pointColors[idx + 2] = pointColors[idx + 3] = transColor;
			else
				pointColors[idx] = pointColors[idx + 1] = pointColors[idx + 2] = pointColors[idx + 3] = teamBcolor;
			
			idx += 4;
			++i;
		}

		i = 0;
		while (i < pointsBase.Length) 
		{
			point = pointsBase[i];
			// The base point's y picks the colour (0 red, 1 yellow, 2 green) before it is replaced
			// by MiniMap.mini_Y_TERRAIN.
			pointColors[idx] = pointColors[idx + 1] = pointColors[idx + 2] = campColors[(int)point.y];
			point.y = MiniMap.mini_Y_TERRAIN;

			pointVertices[idx] = point;
			// The apex sits at the point, with the two base corners 8 below and 8 to either side.
			pointVertices[idx + 1] = (point + v3_1);
			pointVertices[idx + 2] = (point + v3_2);
			
			idx += 3;
			++i;
		}
		
		// The index pass restarts at zero and walks the arrays in the same order, so end is always
		// the first vertex of the current shape.
		idx = end = 0;

		i = 0;
		while (i < pointsA.Length) 
		{
			// Each quad is split into triangles (0,2,1) and (2,3,1), which share the edge from
			// top-right to bottom-left.
			pointTriangles[idx] = end;
			pointTriangles[idx + 1] = end + 2;
			pointTriangles[idx + 2] = end + 1;
			
			pointTriangles[idx + 3] = end + 2;
			pointTriangles[idx + 4] = end + 3;
			pointTriangles[idx + 5] = end + 1;
			
			idx += 6;
			end += 4;
			++i;
		}

		i = 0;
		while (i < pointsB.Length) 
		{
			pointTriangles[idx] = end;
			pointTriangles[idx + 1] = end + 2;
			pointTriangles[idx + 2] = end + 1;
			
			pointTriangles[idx + 3] = end + 2;
			pointTriangles[idx + 4] = end + 3;
			pointTriangles[idx + 5] = end + 1;
			
			idx += 6;
			end += 4;
			++i;
		}

		i = 0;
		while (i < points2A.Length)
		{
			pointTriangles[idx] = end;
			pointTriangles[idx + 1] = end + 2;
			pointTriangles[idx + 2] = end + 1;

			pointTriangles[idx + 3] = end + 2;
			pointTriangles[idx + 4] = end + 3;
			pointTriangles[idx + 5] = end + 1;

			idx += 6;
			end += 4;
			++i;
		}

		i = 0;
		while (i < points2B.Length)
		{
			pointTriangles[idx] = end;
			pointTriangles[idx + 1] = end + 2;
			pointTriangles[idx + 2] = end + 1;

			pointTriangles[idx + 3] = end + 2;
			pointTriangles[idx + 4] = end + 3;
			pointTriangles[idx + 5] = end + 1;

			idx += 6;
			end += 4;
			++i;
		}

		i = 0;
		while (i < pointsBase.Length)
		{
			pointTriangles[idx] = end;
			pointTriangles[idx + 1] = end + 1;
			pointTriangles[idx + 2] = end + 2;
			idx += 3;
			end += 3;
			++i;
		}

		// Vertices are assigned before triangles so no index points past the vertex array;
		// mesh.Clear above serves the same purpose.
		mesh.vertices = pointVertices;
		mesh.triangles = pointTriangles;
		mesh.colors = pointColors;


		// Bounds are recomputed so culling uses the new extent.
		mesh.RecalculateBounds();
	}
}
