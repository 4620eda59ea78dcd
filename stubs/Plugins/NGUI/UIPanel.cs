// A small replacement of NGUI written for this project: panels keep alpha, depth and clipping fields,
// UIRoot its height, UICamera the input state and events. Nothing is drawn and no ray is cast into the widgets.
//
// Delivering a click (what a touch on a collider does in NGUI): UICamera.Click(gameObject) raises
// UICamera.onPressEvent (pressed, then released), sends the "OnClick" message to that object (UIButton runs its onClick delegates, UIToggle flips its value, the
// project's own OnClick handlers run), then raises UICamera.onClickEvent. A button that is not enabled has its
// collider off in NGUI, so its object takes no click and no press (nor a drag).
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall
{
    public enum Clipping { None, ConstrainButDontClip }

    public int finalRenderQueue;
}

public class UIPanel : UIRect
{
    public static int renderQueueGapByDrawCall = 1;

    public int depth;
    public UIDrawCall.Clipping clipping;
    public Vector4 baseClipRegion;
    public Vector2 clipSoftness;
    public Vector2 clipOffset;
    public Texture2D clipTexture;
    public bool softBorderPadding = true;
    public bool anchorOffset;
    public int startingRenderQueue = 3000;
    public List<UIDrawCall> drawCalls = new List<UIDrawCall>();

    public bool hasClipping { get { return clipping != UIDrawCall.Clipping.None; } }
    public int clipCount { get { int n = 0; foreach (UIPanel p in GetComponentsInParent<UIPanel>()) if (p.hasClipping) ++n; return n; } }
    public float width { get { return hasClipping ? baseClipRegion.z : Screen.width; } }
    public float height { get { return hasClipping ? baseClipRegion.w : Screen.height; } }
    public Vector4 drawCallClipRange { get { return new Vector4(AreaCenter.x, AreaCenter.y, width * 0.5f, height * 0.5f); } }

    // The project's panel area in the panel's local space: its bottom-left and top-right corners.
    public Vector2 AreaMin { get { return AreaCenter - new Vector2(width, height) * 0.5f; } }
    public Vector2 AreaMax { get { return AreaCenter + new Vector2(width, height) * 0.5f; } }
    Vector2 AreaCenter { get { return hasClipping ? new Vector2(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y) : Vector2.zero; } }

    public override Vector3[] worldCorners { get { return ToWorld(AreaMin.x, AreaMin.y, AreaMax.x, AreaMax.y); } }

    // Draw order only; nothing is drawn.
    public static void SortingPanels() { }
    public void RebuildAllDrawCalls() { }
    public void UpdateAnchorsByRsUIWindow() { UpdateAnchors(); }
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)manualHeight / Screen.height : 1f; } }

    public static bool GetUIRootHeightInfo(GameObject go, ref float initHeight, ref float currentHeight)
    {
        UIRoot root = go != null ? go.GetComponentInParent<UIRoot>() : null;
        if (root == null) return false;
        initHeight = root.manualHeight;
        currentHeight = root.manualHeight;
        return true;
    }
}

public class UICamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static VoidDelegate onClickEvent;
    public static BoolDelegate onPressEvent;
    public static UICamera current;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static int currentTouchID = -1;
    public static GameObject selectedObject;
    public static GameObject hoveredObject;
    public static GameObject fallThrough;
    static int s_PressFrame = -1;

    public bool debug;

    void Awake()
    {
        if (current == null) current = this;
    }

    // A press of the pointer (Input): no ray is cast into the widgets, so it lands on the fall-through object (the
    // room's camera) as a touch on the field does; handled once a frame by the first camera that updates.
    void Update()
    {
        if (s_PressFrame == Time.frameCount || !(Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))) return;
        s_PressFrame = Time.frameCount;
        bool pressed = Input.GetMouseButtonDown(0);
        if (pressed) selectedObject = hoveredObject = fallThrough;
        if (onPressEvent != null) onPressEvent(fallThrough, pressed);
    }

    public enum eClear { All }

    public static void ClearAllTouch(eClear clear = eClear.All)
    {
        currentTouch = new MouseOrTouch();
        selectedObject = null;
    }

    // No ray is cast here, so nothing is under a screen point.
    public static List<T> RaycastHitsHaveParent<T>(Vector3 pos) where T : Component
    {
        return new List<T>();
    }

    // no touch reaches an object whose button is not enabled (NGUI turns its collider off)
    static bool TakesTouch(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        foreach (UIButton b in go.GetComponents<UIButton>())
            if (!b.isEnabled) return false;
        return true;
    }

    public static void Click(GameObject go)
    {
        if (!TakesTouch(go)) return;
        selectedObject = go;
        currentTouchID = -1;
        // the touch presses the object and lets it go, which the others hear of (onPressEvent), before the click
        if (onPressEvent != null) { onPressEvent(go, true); onPressEvent(go, false); }
        // the clicked object answers first, then the others hear of the click (a window that closes on a click
        // elsewhere closes after the button's own handler ran)
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        if (onClickEvent != null) onClickEvent(go);
    }

    // A widget pressed where it shows (through the camera that draws its layer), dragged to the pointer's position
    // (the drop point, a screen point) and released there: the messages NGUI sends, the drag's delta the way from the
    // one point to the other; over the field the release lands on the fall-through object.
    public static void Drag(GameObject go, Vector3 dropPoint)
    {
        if (!TakesTouch(go)) return;
        Camera cam = NGUITools.FindCameraForLayer(go.layer);
        Vector3 pressPoint = cam != null ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
        selectedObject = go;
        currentTouch.pos = dropPoint;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
        hoveredObject = fallThrough;
        go.SendMessage("OnDrag", (Vector2)(dropPoint - pressPoint), SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
        if (hoveredObject != null) hoveredObject.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
    }
}

public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
