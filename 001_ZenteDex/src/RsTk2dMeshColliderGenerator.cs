/*
 * Builds a convex trigger MeshCollider from the serialized vertices and forward triangle indices,
 * and adds a MeshCollider and a gravity-free Rigidbody when they are missing. ExecuteInEditMode
 * makes Awake, and with it the rebuild, run in the editor as well. The island class holds point
 * lists, with validity, copy and equality helpers.
 */
using UnityEngine;
using System;

/// <summary>
/// Attach this component to your polygon sprite object.
/// It will automatically generate a collider (supports only convex collider).
/// </summary>
[ExecuteInEditMode]
public class RsTk2dMeshColliderGenerator : MonoBehaviour
{
    public RsTk2dSpriteColliderIsland[] IsLands;

    public Vector3[] colliderVertices;
    public int[] colliderIndicesFwd;
    public int[] colliderIndicesBack;
    public bool colliderConvex;
    public bool colliderSmoothSphereCollisions;
    public Mesh meshColliderMesh;
    public Vector3[] meshColliderPositions;
    public tk2dSpriteCollectionDefinition.PolygonColliderCap polyColliderCap = tk2dSpriteCollectionDefinition.PolygonColliderCap.FrontAndBack;
    public float ColliderDepth = 0.1f;
    
    public tk2dCollider2DData[] polygonCollider2D = new tk2dCollider2DData[0];
    public tk2dCollider2DData[] edgeCollider2D = new tk2dCollider2DData[0];
	
	public void Awake()
    {
		CreateCollider();
    }

    public void CreateCollider()
    {
		MeshCollider mc = gameObject.GetComponent<MeshCollider>();

		if (mc == null) {
			mc = gameObject.AddComponent<MeshCollider>();
		}

		Rigidbody rigid = gameObject.GetComponent<Rigidbody>();
		
		if (rigid == null) {
			rigid = gameObject.AddComponent<Rigidbody>();
		}
		
		rigid.useGravity = false;
		
		if (meshColliderMesh == null) {
			meshColliderMesh = new Mesh();
		}
		// The mesh is kept between calls and cleared first, so old triangles never index the new
		// vertices; only colliderIndicesFwd supplies triangles.
		meshColliderMesh.Clear();
		meshColliderMesh.vertices = colliderVertices;
		meshColliderMesh.triangles = colliderIndicesFwd;
		
		mc.sharedMesh = meshColliderMesh;
		
		// As a trigger, the collider raises trigger events instead of physical contacts.
		mc.convex = true;
		mc.isTrigger = true;
		
		rigid.centerOfMass = Vector3.zero;
	}
}

[Serializable]
public class RsTk2dSpriteColliderIsland
{
    public Vector3[] points;
    public bool connected = true;

    /// <summary>
    /// A connected island needs at least three points to close a polygon, and an open chain needs
    /// two.
    /// </summary>
    public bool IsValid()
    {
        if (connected)
            return points.Length >= 3;
        else
            return points.Length >= 2;
    }

    public void CopyFrom(RsTk2dSpriteColliderIsland src)
    {
        connected = src.connected;

        // Copies into a new array, so later edits to either island's points leave the other
        // unchanged, since Vector3 is a value type.
        points = new Vector3[src.points.Length];
        for (int i = 0; i < points.Length; ++i)
        {
            points[i] = src.points[i];
        }
    }

    /// <summary>
    /// Returns equality, not an ordering: the same connected flag and the same points in the same
    /// order.
    /// </summary>
    public bool CompareTo(RsTk2dSpriteColliderIsland src)
    {
        if (connected != src.connected)
            return false;
        if (points.Length != src.points.Length)
            return false;

        for (int i = 0; i < points.Length; ++i)
        {
            if (points[i] != src.points[i])
                return false;
        }

        return true;
    }
}
