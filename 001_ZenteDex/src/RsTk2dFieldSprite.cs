/*
 * Draws a tk2d sprite stretched over a four-cornered area, either as one quad or, in UVTiled mode,
 * as a grid of quads that each repeat the sprite's UV range. SetSpriteInfo takes the corners,
 * moves the object to their centre, stores them as local offsets in a fixed order and then
 * rebuilds. Build recomputes the tile counts, sizes the vertex, UV, colour and index buffers,
 * fills them through the static geometry helpers and uploads them into a mesh owned by this
 * instance. Flip settings are read during Build, so they show only after the next rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))] 
[ExecuteInEditMode]
public class RsTk2dFieldSprite : tk2dBaseSprite
{
	public enum eKind
	{
		UVTiled,
		Default,
	}
	
    /// <summary>
    /// Shared by every instance; GetRectWorldCorners overwrites and returns it, so callers must
    /// copy the values before another call.
    /// </summary>
    static Vector3[] tempWorldCorners = new Vector3[4];
    /// <summary>
    /// Non-positive components become 0.01, e.g. (0, 2) becomes (0.01, 2), and tile counts are
    /// recomputed without rebuilding the mesh; assigning m_UVScale directly skips both steps.
    /// </summary>
    public Vector2 UVScale
    {
        get { return m_UVScale; }
        set
        {
            m_UVScale = new Vector2(value.x > 0 ? value.x : 0.01f, value.y > 0 ? value.y : 0.01f);
            SetTileCount();
        }
    }
    public eKind DrawKind = eKind.Default;
    /// <summary>
    /// Corners in local space around the object's position, in grid order: 0 is the origin corner,
    /// 1 lies along the X edge, 2 along the Y edge and 3 opposite 0.
    /// </summary>
    [HideInInspector]
    public Vector3[] RectPoints = new Vector3[4];    

    public bool IsWall = false;
    public Vector2 m_UVScale = new Vector2(1.0f, 1.0f);    
    public Vector3 FlipScale = new Vector3(1, 1, 1);  

    /// <summary>
    /// Fractional tile counts; the ceiling gives the number of quads per axis and the fractional
    /// part sizes the last, partial quad.
    /// </summary>
    private float TileCountX = 1;
    private float TileCountY = 1;



    public float HFlip
    {
        get
        {
            return m_HFlip;
        }
        set
        {
            // Any non-negative value maps to 1 and a negative one to -1; the mesh keeps its old
            // UVs until the next Build.
            m_HFlip = value >= 0 ? 1 : -1;
            FlipScale = new Vector3(m_HFlip, FlipScale.y, FlipScale.z);
            GUI.changed = true;
        }
    }


    public float VFlip
    {
        get
        {
            return m_VFlip;
        }
        set
        {
            m_VFlip = value >= 0 ? 1 : -1;
            FlipScale = new Vector3(FlipScale.x, m_VFlip, FlipScale.z);
            GUI.changed = true;
        }
    }
    
    private float m_HFlip = 1.0f;
    private float m_VFlip = 1.0f;
    
    [SerializeField]
    private Vector2 _dimensions = new Vector2(50, 50);
    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { if (value != _dimensions) { _dimensions = value; UpdateVertices(); UpdateCollider(); } }
    }

    [SerializeField]
    protected bool _createBoxCollider = false;
    public bool CreateBoxCollider
    {
        get { return _createBoxCollider; }
        set { if (_createBoxCollider != value) { _createBoxCollider = value; UpdateCollider(); } }
    }

    private Vector3 boundsCenter = Vector3.zero, boundsExtents = Vector3.zero;
    private Mesh mesh;
    private Vector2[] meshUvs;
    private Vector3[] meshVertices;
    private Color32[] meshColors;
    private Vector3[] meshNormals = null;
    private Vector4[] meshTangents = null;
    private int[] meshIndices;
    /// <summary>
    /// Tile counts are set before Build so the first buffers fit the current corners; an
    /// out-of-range sprite id falls back to 0 before building.
    /// </summary>
    void Awake()
    {
        base.Awake();
        SetTileCount();
        // force creation of a new mesh for this instance, otherwise we instance the object
        mesh = new Mesh();
        mesh.MarkDynamic();
	    mesh.hideFlags = HideFlags.DontSave;
        GetComponent<MeshFilter>().mesh = mesh;
		
        if (Collection)
        {
            if (_spriteId < 0 || _spriteId >= Collection.Count) _spriteId = 0;
            Build();

            // reset collider
            if (boxCollider == null) boxCollider = GetComponent<BoxCollider>();
            if (boxCollider2D == null) boxCollider2D = GetComponent<BoxCollider2D>();;
        }
    }
    protected void OnDestroy()
    {
        if (mesh)
        {
            // Frees the mesh this instance created in Awake or Build.
            Destroy(mesh);
        }
    }

    /// <summary>
    /// Uses the current tile counts, so it fits the colour buffer only while the counts match those
    /// of the last Build.
    /// </summary>
    protected void SetColors(Color32[] dest)
    {
		int numVertices, numIndices;
		
		GetCustomSpriteGeomDesc(TileCountX,TileCountY,out numVertices, out numIndices );
		tk2dSpriteGeomGen.SetSpriteColors(dest, 0, numVertices, _color, collectionInst.premultipliedAlpha);
    }
	
	/// <summary>
	/// Rounds each count up, so 2.5 by 1 tiles gives 3 quads, 12 vertices and 18 indices; counts of
	/// zero give no geometry.
	/// </summary>
	public static void GetCustomSpriteGeomDesc(float numTilesX, float numTilesY, out int numVertices, out int numIndices )
	{
		int tileCountX = (int)Mathf.Ceil(numTilesX);
		int tileCountY = (int)Mathf.Ceil(numTilesY);
		
		numVertices = tileCountX * tileCountY * 4;
		numIndices = tileCountX * tileCountY * 6;
	}
	
    /// <summary>
    /// Fills four positions and four UVs per tile, row by row. Positions are bilinear points
    /// between the corners at fractions of 1/numTiles; Vector3.Lerp clamps its parameter, so with
    /// 2.5 tiles the last column spans 0.8 to 1.0 of the edge, a half tile.
    /// </summary>
    public static void SetCustomRectSpriteGeom(Vector3[] RectPoints,float numTilesX, float numTilesY , Vector3 flipScale, Vector3[] pos, Vector2[] uv, tk2dSpriteDefinition spriteDef)
    {
		Vector3 tileSize = new Vector3(1.0f / numTilesX, 1.0f / numTilesY, 1.0f);
        int index = 0;
		int tileCountX = (int)Mathf.Ceil(numTilesX);
		int tileCountY = (int)Mathf.Ceil(numTilesY);
		// When the first two UVs share an x value, u and v are treated as swapped: the partial
		// fractions and the UV corner order below are rotated to match.
		bool SlantTest = spriteDef.uvs[0].x == spriteDef.uvs[1].x;
		for (int y = 0; y < tileCountY; ++y) 
		{
			Vector3 yLerpNo4Value = Vector3.Lerp(RectPoints[0],RectPoints[2],tileSize.y * y);
			Vector3 yLerpNo3Value = Vector3.Lerp(RectPoints[1],RectPoints[3],tileSize.y * y);
			for (int x = 0; x < tileCountX; ++x) 
			{
				Vector3 lerpValue;
				lerpValue = new Vector3();
				// A full tile gets 1; the tile at index (int)numTiles gets the fractional part,
				// e.g. 0.5 for 2.5 tiles. With whole counts that index is never reached, so every
				// tile is full.
				if(SlantTest)
				{
					lerpValue = new Vector3(y == (int)numTilesY ? numTilesY - (int)numTilesY : 1,x == (int)numTilesX ? numTilesX - (int)numTilesX : 1, 0);			
				}
				else
				{
					lerpValue = new Vector3(x == (int)numTilesX ? numTilesX - (int)numTilesX : 1,y == (int)numTilesY ? numTilesY - (int)numTilesY : 1, 0);	
				}
				Vector3 xLerpNo4Value = Vector3.Lerp(RectPoints[0],RectPoints[1],tileSize.x * x);
				Vector3 xLerpNo3Value = Vector3.Lerp(RectPoints[2],RectPoints[3],tileSize.x * x);
		        pos[index + 0] = Vector3.Lerp(yLerpNo4Value,yLerpNo3Value,tileSize.x * x);
		        pos[index + 1] = Vector3.Lerp(yLerpNo4Value,yLerpNo3Value,tileSize.x * (x + 1));
				pos[index + 2] = Vector3.Lerp(xLerpNo4Value,xLerpNo3Value,tileSize.y * (y + 1));
				Vector3 no4Pos = Vector3.Lerp(RectPoints[0],RectPoints[2],tileSize.y * (y + 1));
				Vector3 no3Pos = Vector3.Lerp(RectPoints[1],RectPoints[3],tileSize.y * (y + 1));
		        pos[index + 3] = Vector3.Lerp(no4Pos,no3Pos,tileSize.x * (x + 1));

				float ulx = 0f;
				float uly = 0f;
				Vector2 first_uv = new Vector2();
				Vector2 second_uv = new Vector2();
				Vector3 firstUV = new Vector3();
				Vector3 secondUV = new Vector3();
		        firstUV = (Vector3)spriteDef.uvs[0];
		        secondUV = (Vector3)spriteDef.uvs[3];
				
				// Chooses the UV corners to interpolate between by flip direction; values other
				// than ±1 keep the unflipped defaults set just above.
				if(flipScale.x == 1f && flipScale.y == 1)
				{
					firstUV = (Vector3)spriteDef.uvs[0];
					secondUV = (Vector3)spriteDef.uvs[3];
				}
				else if(flipScale.x == -1 && flipScale.y == -1f)
				{
					firstUV = (Vector3)spriteDef.uvs[3];
					secondUV = (Vector3)spriteDef.uvs[0];
				}
				else if (flipScale.x == -1f)
				{
					firstUV = (Vector3)spriteDef.uvs[1];
					secondUV = (Vector3)spriteDef.uvs[2];
				}
				else if (flipScale.y == -1f)
				{
					firstUV = (Vector3)spriteDef.uvs[2];
					secondUV = (Vector3)spriteDef.uvs[1];
				}
		        // The partial tile takes only that fraction of the UV span, e.g. u from 0.2 toward
		        // 0.6 at 0.5 gives 0.4, so the texture is cut rather than squashed.
		        if (lerpValue.x != 1f)
				{
					ulx = Mathf.Lerp(firstUV.x, secondUV.x, lerpValue.x);
				}
				else
				{
					ulx = secondUV.x;
				}
				if(lerpValue.y != 1f)
				{
					uly = Mathf.Lerp(firstUV.y, secondUV.y, lerpValue.y);
				}
				else
				{
					uly = secondUV.y;
				}
				first_uv = (Vector2)firstUV;
				second_uv = new Vector2(ulx, uly);
				// In the swapped case corners 0 and 3 exchange UVs so the texture lines up with
				// the position layout.
				if(SlantTest)
				{
					uv[index + 3] = new Vector2(first_uv.x, first_uv.y);
					uv[index + 1] = new Vector2(second_uv.x, first_uv.y);
					uv[index + 2] = new Vector2(first_uv.x, second_uv.y);
					uv[index + 0] = new Vector2(second_uv.x, second_uv.y);
				}
				else
				{
			        uv[index + 0] = new Vector2(first_uv.x, first_uv.y);
			        uv[index + 1] = new Vector2(second_uv.x, first_uv.y);
			        uv[index + 2] = new Vector2(first_uv.x, second_uv.y);
			        uv[index + 3] = new Vector2(second_uv.x, second_uv.y);
				}
		        index += 4;
			}
		}
    }

    /// <summary>
    /// Repeats the sprite definition's first six indices once per quad, shifting each copy by 4
    /// vertices plus vStart, from offset onward; if those indices are 0,1,2,2,1,3, the second quad
    /// gets 4,5,6,6,5,7.
    /// </summary>
    public static void SetCustomSpriteIndices(float numTilesX, float numTilesY, int[] indices, int offset, int vStart, tk2dSpriteDefinition spriteDef)
    {
		// Generate indices
		int numVertices;
		int numIndices;
		
		GetCustomSpriteGeomDesc(numTilesX,numTilesY,out numVertices, out numIndices );
		
		int idx = 0;
		for (int i = 0; i < numIndices; i += 6, idx += 4)
		{
			indices[offset + i + 0] = vStart + spriteDef.indices[0] + idx;
			indices[offset + i + 1] = vStart + spriteDef.indices[1] + idx;
			indices[offset + i + 2] = vStart + spriteDef.indices[2] + idx;
			indices[offset + i + 3] = vStart + spriteDef.indices[3] + idx;
			indices[offset + i + 4] = vStart + spriteDef.indices[4] + idx;
			indices[offset + i + 5] = vStart + spriteDef.indices[5] + idx;
		}
		
	}
	
	/// <summary>
	/// Without a current sprite the previous counts stay. In UVTiled mode each count is edge length
	/// over the sprite's untrimmed size times UVScale: an X edge of 5, sprite width 2 and scale 1
	/// give 2.5 tiles. Default mode uses one tile.
	/// </summary>
	public void SetTileCount()
	{
		if (CurrentSprite == null)
		{
			return;
		}
		
		if(DrawKind == eKind.UVTiled)
		{
			float X = Vector3.Distance(RectPoints[0], RectPoints[1]);
			float Y = Vector3.Distance(RectPoints[0], RectPoints[2]);
			
			bool SlantTest = CurrentSprite.uvs[0].x == CurrentSprite.uvs[1].x;
			
			float xTexValue = CurrentSprite.GetUntrimmedBounds().size.x;
			float yTexValue = CurrentSprite.GetUntrimmedBounds().size.y;
			

			
			TileCountX = X / xTexValue * UVScale.x;
			TileCountY = Y / yTexValue * UVScale.y;
		}
		else
		{
			TileCountX = 1;
			TileCountY = 1;
		}
	}

	/// <summary>
	/// The incoming corners run around the area, so entries 2 and 3 are swapped into grid order;
	/// the result is written into RectPoints itself, which SetSpriteInfo then keeps.
	/// </summary>
	public void SetSpriteInfoByAreaWorldCorners( Vector3[] areaWorldCorners )
	{
		RectPoints[0] = areaWorldCorners[0];
		RectPoints[1] = areaWorldCorners[1];
		RectPoints[2] = areaWorldCorners[3];
		RectPoints[3] = areaWorldCorners[2];		
		
		SetSpriteInfo( RectPoints, UVScale, false );
	}
	
    /// <summary>
    /// Keeps the caller's array and rewrites it in place as centred, reordered offsets. The centre
    /// is the sum divided by 4, so exactly four points are expected. With OnlySetting true the mesh
    /// is not rebuilt.
    /// </summary>
    public void SetSpriteInfo(Vector3[] points, Vector2 uvScale, bool OnlySetting = false)
    {
		RectPoints = points;
		Vector3 center;
		center = new Vector3();
		for(int i = 0; i < RectPoints.Length; ++i)
		{
			center += RectPoints[i];
		}
		center /= 4;
		transform.position = center;
		for(int i = 0; i < RectPoints.Length; ++i)
		{
			// The object moves to the corners' centre, and each corner is stored as that corner
			// minus the centre.
			RectPoints[i] = RectPoints[i] - center;
		}
		
		UVScale = uvScale;
		
		List<Vector3> copyRect = new List<Vector3>();
		for(int i = 0; i < RectPoints.Length; ++i)
		{
			copyRect.Add(RectPoints[i]);
		}
		copyRect.Sort((left, right) => left.x.CompareTo(right.x));
		
		RsFieldArea fieldArea = GetComponent<RsFieldArea>();
		
		// Wall areas: the two leftmost points become 0 (lower) and 2 (upper), the two rightmost
		// become 1 (lower) and 3 (upper).
		if ( fieldArea != null && fieldArea.Info.AreaKind == eRsFieldAreaKind.Wall )
		{
			RectPoints[0] = copyRect[0].y > copyRect[1].y ? copyRect[1] : copyRect[0];
			RectPoints[2] = copyRect[0].y > copyRect[1].y ? copyRect[0] : copyRect[1];
			RectPoints[1] = copyRect[2].y > copyRect[3].y ? copyRect[3] : copyRect[2];
			RectPoints[3] = copyRect[2].y > copyRect[3].y ? copyRect[2] : copyRect[3];
		}
		else if ( fieldArea != null && fieldArea.Info.AreaKind == eRsFieldAreaKind.Area )
		{
			// Area kind: leftmost goes to 2, rightmost to 1, then lowest y to 0 and highest to 3,
			// so the left, bottom, right and top points of a rhombus map to 2, 0, 1, 3. Other
			// kinds keep the given order.
			RectPoints[2] = copyRect[0];
			RectPoints[1] = copyRect[copyRect.Count - 1];
			
			copyRect.Sort((left, right) => left.y.CompareTo(right.y));
			RectPoints[0] = copyRect[0];
			RectPoints[3] = copyRect[copyRect.Count - 1];
		}
		
		if ( OnlySetting == false )
			UpdateGeometryImpl();
    }

    /// <summary>
    /// X and Y are the lengths of the 0 to 1 and 0 to 2 edges; they size the bounds and the box
    /// collider, not the tiles.
    /// </summary>
    public override void Build() 
    {
		SetTileCount();
        tk2dSpriteDefinition sprite = CurrentSprite;
		int numVertices;
		int numIndices;
		
		GetCustomSpriteGeomDesc( TileCountX, TileCountY, out numVertices, out numIndices );
		
		// The vertex-sized buffers are reallocated only when the vertex count changes; normals and
		// tangents stay empty unless the sprite defines them.
		if ((meshUvs == null || meshUvs.Length != numVertices)) 
		{
            meshUvs = new Vector2[numVertices];
            meshVertices = new Vector3[numVertices];
            meshColors = new Color32[numVertices];
        }
		
		if (meshIndices == null || meshIndices.Length != numIndices) 
		{ 
			meshIndices = new int[numIndices]; 
		} // there are 6 indices in a quad
		
		meshNormals = new Vector3[0];
		meshTangents = new Vector4[0];
		
		if (sprite.normals != null && sprite.normals.Length > 0) 
		{
			meshNormals = new Vector3[numVertices];
		}
		
		if (sprite.tangents != null && sprite.tangents.Length > 0) 
		{
			meshTangents = new Vector4[numVertices];
		}
		
		float X = Vector3.Distance(RectPoints[0], RectPoints[1]);
		float Y = Vector3.Distance(RectPoints[0], RectPoints[2]);
		
		SetCustomRectSpriteGeom( RectPoints, TileCountX, TileCountY, FlipScale, meshVertices, meshUvs, sprite );
		SetCustomSpriteIndices( TileCountX, TileCountY, meshIndices, 0, 0, sprite );
		
		// The bounds centre equals the extents, so the collider box spans 0..X and 0..Y in local
		// space.
		boundsExtents = new Vector3(X * 0.5f, Y * 0.5f, 0);
		boundsCenter = boundsExtents;
		
		if (boxCollider != null) 
		{
			boxCollider.size = new Vector3(X,Y, 0);
			boxCollider.center = new Vector3(boxCollider.size.x * 0.5f, boxCollider.size.y * 0.5f, 0);
		}
		
		if (meshNormals.Length > 0 || meshTangents.Length > 0) 
		{
			Vector3 p0 = new Vector3(sprite.positions[0].x * X, sprite.positions[0].y * Y);
			Vector3 p1 = new Vector3(sprite.positions[3].x * X, sprite.positions[3].y * Y);
			tk2dSpriteGeomGen.SetSpriteVertexNormals(meshVertices, p0, p1, sprite.normals, sprite.tangents, meshNormals, meshTangents);
		}
		
		SetColors(meshColors);
		
		if (mesh == null) 
		{
			mesh = new Mesh();
			mesh.MarkDynamic();
			mesh.hideFlags = HideFlags.DontSave;
        } 
		else 
		{
			// Clearing first lets the new vertex array be shorter than the stored triangles, which
			// Unity would otherwise reject.
			mesh.Clear();
		}
		
        mesh.vertices = meshVertices;
        mesh.colors32 = meshColors;
        mesh.uv = meshUvs;
        mesh.normals = meshNormals;
        mesh.tangents = meshTangents;
        mesh.triangles = meshIndices;
		
		mesh.RecalculateBounds();
		mesh.bounds = AdjustedMeshBounds(mesh.bounds, renderLayer);
		
		GetComponent<MeshFilter>().mesh = mesh;
		UpdateCollider();
		UpdateMaterial();
    }

    protected override void UpdateGeometry() { UpdateGeometryImpl(); }
    protected override void UpdateColors() { UpdateColorsImpl(); }
    protected override void UpdateVertices() { UpdateGeometryImpl(); }
    /// <summary>
    /// Recolours in place when a colour buffer exists; otherwise a full Build is needed to allocate
    /// one.
    /// </summary>
    protected void UpdateColorsImpl()
    {
        if (meshColors == null || meshColors.Length == 0)
        {
            Build();
        }
        else
        {
            SetColors(meshColors);
            mesh.colors32 = meshColors;
        }
    }

    protected void UpdateGeometryImpl()
    {       
        Build();       
    }
  
    /// <summary>
    /// Uses the extents and centre from the last Build and sets the 3D or 2D collider by the
    /// sprite's physics engine; nothing happens while CreateBoxCollider is false.
    /// </summary>
    protected override void UpdateCollider()
    {
		if (CreateBoxCollider)
		{
			if (CurrentSprite.physicsEngine == tk2dSpriteDefinition.PhysicsEngine.Physics3D)
			{
				if (boxCollider != null)
				{
					boxCollider.size = 2 * boundsExtents;
					boxCollider.center = boundsCenter;
				}
			}
			else if (CurrentSprite.physicsEngine == tk2dSpriteDefinition.PhysicsEngine.Physics2D)
			{
				if (boxCollider2D != null)
				{
					boxCollider2D.size = 2 * boundsExtents;
					boxCollider2D.offset = boundsCenter;
				}
			}
		}
	}
    
    protected override void CreateCollider() {
		UpdateCollider();
    }

    protected override void UpdateMaterial()
    {
        Renderer renderer = GetComponent<Renderer>();

		// Assigns only when the shared material differs from the sprite definition's, so an
		// unchanged sprite keeps the renderer's material.
		if (renderer.sharedMaterial != collectionInst.spriteDefinitions[spriteId].materialInst)
            renderer.material = collectionInst.spriteDefinitions[spriteId].materialInst;
    }
    
    /// <summary>
    /// A fixed 16, independent of the tile count Build uses.
    /// </summary>
    protected override int GetCurrentVertexCount() {
        return 16;
    }
    
    /// <summary>
    /// Turns a drag of the bounds into a new dimensions value and moves the object by dMin.
    /// Example: 50 by 50 dimensions, texel size 0.02 and scale 1 give a base of 1 by 1; widening by
    /// 0.5 gives ratio 1.5 and dimensions 75 by 50.
    /// </summary>
    public override void ReshapeBounds( Vector3 dMin, Vector3 dMax ) 
	{
        const float textureTolerance = 0.1f;

        tk2dSpriteDefinition texInfo = CurrentSprite;
        Vector2 textureDimension = new Vector2(_dimensions.x * texInfo.texelSize.x, _dimensions.y * texInfo.texelSize.y);
        Vector3 baseScale = new Vector3(textureDimension.x * _scale.x, textureDimension.y * _scale.y);

        // Starts at zero and stays zero through the scaling below, so p reduces to dMin.
        Vector3 scaleAnchorOffset = Vector3.zero;

        // Flip if necessary, depending on sign of new scale
        scaleAnchorOffset = Vector3.Scale(scaleAnchorOffset, baseScale) * -1;

        Vector3 newBaseScale = baseScale + dMax - dMin;
        newBaseScale.x /= textureDimension.x;
        newBaseScale.y /= textureDimension.y;
        // A side that would shrink below a tenth of a texel, and below the current scale, keeps
        // the current scale and drops that side's dMin shift.
        if (Mathf.Abs(textureDimension.x * newBaseScale.x) < texInfo.texelSize.x * textureTolerance)
        {
                if (Mathf.Abs(newBaseScale.x) < Mathf.Abs(_scale.x))
                {
                        dMin.x = 0;
                        newBaseScale.x = _scale.x;
                }
        }
        if (Mathf.Abs(textureDimension.y * newBaseScale.y) < texInfo.texelSize.y * textureTolerance)
        {
                if (Mathf.Abs(newBaseScale.y) < Mathf.Abs(_scale.y))
                {
                        dMin.y = 0;
                        newBaseScale.y = _scale.y;
                }
        }
        // A zero scale yields a ratio of 0 instead of dividing by it.
        Vector2 newScale = new Vector2( Mathf.Approximately(_scale.x, 0.0f) ? 0.0f : newBaseScale.x / _scale.x, Mathf.Approximately(_scale.y, 0.0f) ? 0.0f : newBaseScale.y / _scale.y);

        // Because scaling modifies the offset, need to change it back by the same ammount
        // Essentially the anchor of the sliced sprite shouldn't change
        Vector3 scaleOffset = new Vector3(scaleAnchorOffset.x * newScale.x, scaleAnchorOffset.y * newScale.y);
        Vector3 p = dMin + scaleAnchorOffset - scaleOffset;
        p.z = 0;
        transform.position = transform.TransformPoint(p);;
        dimensions = new Vector2(_dimensions.x * newScale.x, _dimensions.y * newScale.y);
    }
    
    /// <summary>
    /// Converts the four local corners to world space with the current transform, in grid order.
    /// </summary>
    public Vector3[] GetRectWorldCorners()
    {
        tempWorldCorners[0] = transform.localToWorldMatrix.MultiplyPoint(RectPoints[0]);
        tempWorldCorners[1] = transform.localToWorldMatrix.MultiplyPoint(RectPoints[1]);
        tempWorldCorners[2] = transform.localToWorldMatrix.MultiplyPoint(RectPoints[2]);
        tempWorldCorners[3] = transform.localToWorldMatrix.MultiplyPoint(RectPoints[3]);

        return tempWorldCorners;
    }
}
