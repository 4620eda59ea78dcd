// A small replacement of NGUI written for this project: panels keep alpha, depth and clipping fields,
// UIRoot its height, UICamera the input state and events. Nothing is drawn and no ray is cast.
//
// Delivering a click (what a touch on a collider does in NGUI): UICamera.Click(gameObject) raises
// UICamera.onClickEvent, then sends the "OnClick" message to that object (UIButton runs its onClick
// delegates, UIToggle flips its value, the project's own OnClick handlers run).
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
    public static GameObject fallThrough;

    public bool debug;

    void Awake()
    {
        if (current == null) current = this;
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

    public static void Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        selectedObject = go;
        currentTouchID = -1;
        if (onClickEvent != null) onClickEvent(go);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}

public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
