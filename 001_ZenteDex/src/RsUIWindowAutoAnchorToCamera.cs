/*
 * Anchors the UIPanel on this object to the nearest UICamera above it in the hierarchy, so the
 * panel spans that camera's view. Start runs UpdateAnchor once, and because of ExecuteInEditMode
 * this also happens in the editor. UpdateAnchor does nothing unless UseAutoAnchorToCamera is set.
 * Otherwise it points all four anchor sides at the camera with zero offsets.
 */
using UnityEngine;

/// <summary>
/// DynamicOnCamera 기능 보강
/// - PC 멀티 UICamera 떄문에 강제 UICamera 앵커 넣어야함..
/// </summary>

[ExecuteInEditMode]
public class RsUIWindowAutoAnchorToCamera : MonoBehaviour
{
    // DefaultValues
    readonly Vector4 Normal_Anchor_Absolute = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);

    protected bool PrevUseAutoAnchorToCamera;

    public bool UseAutoAnchorToCamera = true;


    UIPanel mBasePanel;
    /// <summary>
    /// Looked up on first read and cached once found. Without a UIPanel it stays null and is
    /// searched again on every read.
    /// </summary>
    public UIPanel basePanel
    {
        get {
            if (mBasePanel == null) {
                mBasePanel = gameObject.GetComponent<UIPanel>();
            }
            return mBasePanel;
        }
    }
    UICamera mTargetCamera;
    public UICamera targetCamera
    {
        get {
            if (mTargetCamera == null) {
                mTargetCamera = RsUtil.FindInParents<UICamera>(gameObject);
            }
            return mTargetCamera;
        }
    }


    void Awake()
    {
    }

    void Start()
    {
        UpdateAnchor();
        return;
    }

    public void UpdateAnchor()
    {
        if (UseAutoAnchorToCamera) {
            Update_PanelAnchorToParentCamera(Normal_Anchor_Absolute);
        }
    }


    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// The components of anchor_absolute map x to left, y to right, z to bottom and w to top, each
    /// floored to whole pixels. Returns false when no parent UICamera exists, leaving the anchors
    /// unchanged.
    /// </summary>
    public bool Update_PanelAnchorToParentCamera(Vector4 anchor_absolute)
    {
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            // Anchoring sizes a panel through its clip region. A panel without clipping is
            // therefore switched to ConstrainButDontClip, which gives it a region while still
            // drawing children outside it.
            if (panel.clipping == UIDrawCall.Clipping.None) {
                panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
            }
        }

        UICamera ownerUICamera = RsUtil.FindInParents<UICamera>(gameObject);
        if (ownerUICamera != null)
        {
            basePanel.leftAnchor.target     = ownerUICamera.transform;
            basePanel.rightAnchor.target    = ownerUICamera.transform;
            basePanel.bottomAnchor.target   = ownerUICamera.transform;
            basePanel.topAnchor.target      = ownerUICamera.transform;

            basePanel.leftAnchor.absolute   = Mathf.FloorToInt(anchor_absolute.x);
            basePanel.rightAnchor.absolute  = Mathf.FloorToInt(anchor_absolute.y);
            basePanel.bottomAnchor.absolute = Mathf.FloorToInt(anchor_absolute.z);
            basePanel.topAnchor.absolute    = Mathf.FloorToInt(anchor_absolute.w);

            basePanel.UpdateAnchors();
            // The project's own anchor pass runs after the standard NGUI UpdateAnchors, so it sees
            // the new targets.
            basePanel.UpdateAnchorsByRsUIWindow();
            return true;
        }
        return false;
    }

}
