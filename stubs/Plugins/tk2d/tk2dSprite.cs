// Replaces the 2D Toolkit (tk2d) sprite classes as the game calls them, with the project's additions
// (drag/zoom/press handlers, sorting layer and order). Sprites keep their collection, id, colour,
// scale and sorting; a collection without art holds one blank quad. Nothing is drawn.
using System;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public enum PhysicsEngine { Physics3D, Physics2D }

    public string name = string.Empty;
    public Vector3[] positions = { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
    public Vector2[] uvs = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
    public int[] indices = { 0, 3, 1, 2, 3, 0 };
    public Vector3[] normals = new Vector3[0];
    public Vector4[] tangents = new Vector4[0];
    public Vector2 texelSize = new Vector2(1, 1);
    public Material materialInst;
    public PhysicsEngine physicsEngine = PhysicsEngine.Physics3D;

    public Bounds GetUntrimmedBounds()
    {
        // Measures the box around positions; tk2d returns the stored untrimmed bounds instead,
        // which can be larger than a trimmed sprite's positions.
        Vector3 min = positions[0], max = positions[0];
        foreach (Vector3 p in positions)
        {
            min = Vector3.Min(min, p);
            max = Vector3.Max(max, p);
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions = { new tk2dSpriteDefinition() };
    public bool premultipliedAlpha;

    public int Count { get { return spriteDefinitions.Length; } }
}

public class tk2dSpriteCollectionDefinition
{
    public enum PolygonColliderCap { None, FrontAndBack }
}

[Serializable]
public class tk2dCollider2DData { }

public static class tk2dSpriteGeomGen
{
    public static void SetSpriteColors(Color32[] dest, int offset, int numVertices, Color c, bool premulAlpha)
    {
        if (premulAlpha)
            c = new Color(c.r * c.a, c.g * c.a, c.b * c.a, c.a);
        Color32 c32 = c;
        for (int i = 0; i < numVertices; ++i)
            dest[offset + i] = c32;
    }

    // A flat sprite: every vertex takes the sprite's own normal and tangent.
    public static void SetSpriteVertexNormals(Vector3[] pos, Vector3 pMin, Vector3 pMax, Vector3[] spriteNormals, Vector4[] spriteTangents, Vector3[] normals, Vector4[] tangents)
    {
        for (int i = 0; i < pos.Length; ++i)
        {
            if (normals.Length > i && spriteNormals.Length > 0) normals[i] = spriteNormals[0];
            if (tangents.Length > i && spriteTangents.Length > 0) tangents[i] = spriteTangents[0];
        }
    }
}

public abstract class tk2dBaseSprite : MonoBehaviour
{
    public delegate void DragHandler(Vector2 delta);
    public delegate void ZoomHandler(float delta);
    public delegate void PressHandler(tk2dBaseSprite sprite, bool pressed);

    public DragHandler dragHandler;
    public ZoomHandler zoomHandler;
    public PressHandler pressHandler;

    [SerializeField] protected tk2dSpriteCollectionData collection;
    protected tk2dSpriteCollectionData collectionInst;
    [SerializeField] protected Color _color = Color.white;
    [SerializeField] protected Vector3 _scale = Vector3.one;
    [SerializeField] protected int _spriteId;
    protected BoxCollider boxCollider;
    protected BoxCollider2D boxCollider2D;
    protected int renderLayer;
    string sortingLayerName = "Default";
    int sortingOrder;

    protected void Awake()
    {
        collectionInst = collection;
    }

    public tk2dSpriteCollectionData Collection { get { return collectionInst != null ? collectionInst : collection; } }

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            tk2dSpriteCollectionData c = Collection;
            return c != null && _spriteId >= 0 && _spriteId < c.Count ? c.spriteDefinitions[_spriteId] : null;
        }
    }

    public Color color { get { return _color; } set { if (value != _color) { _color = value; UpdateColors(); } } }

    public Vector3 scale { get { return _scale; } set { _scale = value; UpdateVertices(); } }

    /// <summary>
    /// Stores the value as given, even out of range, so CurrentSprite then gives null; tk2d clamps
    /// it to the collection's sprites and skips an unchanged id.
    /// </summary>
    public int spriteId { get { return _spriteId; } set { _spriteId = value; Build(); } }

    public string SortingLayerName
    {
        get { return sortingLayerName; }
        set { sortingLayerName = value; Renderer r = GetComponent<Renderer>(); if (r != null) r.sortingLayerName = value; }
    }

    public int SortingOrder
    {
        get { return sortingOrder; }
        set { sortingOrder = value; Renderer r = GetComponent<Renderer>(); if (r != null) r.sortingOrder = value; }
    }

    int FindSprite(string name)
    {
        return Collection != null ? Array.FindIndex(Collection.spriteDefinitions, d => d.name == name) : -1;
    }

    // The first sprite when the name is not in the collection.
    public int GetSpriteIdByName(string name) { return Math.Max(FindSprite(name), 0); }

    public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }

    // Falls back to defaultName, then to the first sprite, when the name is not in the collection.
    public bool SetSprite(string name, string defaultName)
    {
        int id = FindSprite(name);
        if (id < 0)
            id = FindSprite(defaultName);
        spriteId = Math.Max(id, 0);
        return id >= 0;
    }

    public bool SetSprite(string name, string defaultName, tk2dSpriteCollectionData newCollection)
    {
        collection = collectionInst = newCollection;
        return SetSprite(name, defaultName);
    }

    // Sizes the sprite to screen pixels; no screen is drawn.
    public void MakePixelPerfect() { }

    /// <summary>
    /// Returns the bounds unchanged; tk2d also shifts their centre's z by the render layer.
    /// </summary>
    protected static Bounds AdjustedMeshBounds(Bounds bounds, int renderLayer) { return bounds; }

    public virtual void Build() { }
    protected virtual void UpdateGeometry() { }
    protected virtual void UpdateColors() { }
    protected virtual void UpdateVertices() { }
    protected virtual void UpdateCollider() { }
    protected virtual void CreateCollider() { }
    protected virtual void UpdateMaterial() { }
    protected virtual int GetCurrentVertexCount() { return 0; }
    public virtual void ReshapeBounds(Vector3 dMin, Vector3 dMax) { }

    // Touch messages from the UI camera.
    protected void OnDrag(Vector2 delta) { if (dragHandler != null) dragHandler(delta); }
    protected void OnPress(bool pressed) { if (pressHandler != null) pressHandler(this, pressed); }
    protected void OnScroll(float delta) { if (zoomHandler != null) zoomHandler(delta); }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour { }

public class tk2dSpriteAnimator : MonoBehaviour
{
    public static bool g_Paused;
}

public class tk2dCamera : MonoBehaviour
{
    public static float PIXEL_SIZE = 1, UI_PIXELSIZE = 1;

    public float ZoomFactor = 1;

    public Camera ScreenCamera { get { return GetComponent<Camera>(); } }

    // World size of one screen pixel: one unit at zoom 1.
    public float GetSizeAtDistance(float distance) { return 1f / ZoomFactor; }

    public Rect ScreenExtents
    {
        get
        {
            float w = Screen.width * GetSizeAtDistance(0), h = Screen.height * GetSizeAtDistance(0);
            return new Rect(-w * 0.5f, -h * 0.5f, w, h);
        }
    }
}
