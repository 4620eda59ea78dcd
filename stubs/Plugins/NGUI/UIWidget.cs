// A small replacement of NGUI written for this project (NGUI's source is not in the tree): the rect and
// widget classes keep their state (text, colors, size, depth, pivot, anchors, atlas, sprite name) and
// compute their corners from the transform. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;
    public bool IsDebugMode;

    public Transform cachedTransform { get { return transform; } }
    public bool isAnchored { get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; } }
    public virtual float alpha { get; set; } = 1f;
    public virtual Vector3[] worldCorners { get { Vector3 p = transform.position; return new Vector3[] { p, p, p, p }; } }

    // Layout and drawing only: no screen is drawn, so anchors keep their values and move nothing.
    public void UpdateAnchors() { }
    public virtual void Invalidate(bool includeChildren) { }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        // Sets only the targets and absolute offsets, and leaves each relative value as it was;
        // NGUI's SetAnchor also sets left and bottom relative to 0 and right and top to 1, then
        // updates the anchors.
        leftAnchor.absolute = left; bottomAnchor.absolute = bottom; rightAnchor.absolute = right; topAnchor.absolute = top;
    }

    protected Vector3[] ToWorld(float x0, float y0, float x1, float y1)
    {
        return new Vector3[] { transform.TransformPoint(new Vector3(x0, y0, 0f)), transform.TransformPoint(new Vector3(x0, y1, 0f)),
            transform.TransformPoint(new Vector3(x1, y1, 0f)), transform.TransformPoint(new Vector3(x1, y0, 0f)) };
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    protected Color mColor = Color.white;
    public virtual Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
    public int width = 100;
    public int height = 100;
    public int depth;
    public Pivot pivot = Pivot.Center;
    public UIDrawCall drawCall;
    public List<EventDelegate> onDrawCallChanged = new List<EventDelegate>();
    public int priorityLayerIndex;
    public int priorityAddValue;

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(pivot); } }
    public Vector2 localSize { get { return new Vector2(width, height); } }

    public Vector3[] localCorners
    {
        get
        {
            float x0 = -pivotOffset.x * width, y0 = -pivotOffset.y * height;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y0 + height, 0f), new Vector3(x0 + width, y0 + height, 0f), new Vector3(x0 + width, y0, 0f) };
        }
    }

    public override Vector3[] worldCorners
    {
        get { float x0 = -pivotOffset.x * width, y0 = -pivotOffset.y * height; return ToWorld(x0, y0, x0 + width, y0 + height); }
    }

    public Vector3 worldCenter { get { Vector3[] c = worldCorners; return Vector3.Lerp(c[0], c[2], 0.5f); } }

    // The project's depth sorting: the layer a widget sorts in, and the depth it adds inside it.
    public void SetPriority(int layerIndex, int addValue)
    {
        priorityLayerIndex = layerIndex;
        priorityAddValue = addValue;
    }

    /// <summary>
    /// Does nothing here; NGUI's SetDirty marks the widget's draw call for a rebuild.
    /// </summary>
    public void SetDirty() { }
    public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
    protected Color mCustomTop = Color.white, mCustomBottom = Color.white;

    public void SetCustomColor(Color top, Color bottom)
    {
        mCustomTop = top;
        mCustomBottom = bottom;
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    public override void MakePixelPerfect()
    {
        UISpriteData data = atlas != null ? atlas.GetSprite(spriteName) : null;
        // Takes the sprite data's width and height as they stand; NGUI also adds the sprite's
        // padding and scales by the atlas pixel size.
        if (data != null) { width = data.width; height = data.height; }
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Material material;

    public override void MakePixelPerfect()
    {
        if (mainTexture != null) { width = mainTexture.width; height = mainTexture.height; }
    }
}

public class UI2DSprite : UIBasicSprite { }

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    [SerializeField] string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public Color effectColor = Color.black;
    public Effect effectStyle;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;
    public UIFont bitmapFont;
    public Font trueTypeFont;
    public Object ambigiousFont { get { return bitmapFont != null ? (Object)bitmapFont : trueTypeFont; } }
}
