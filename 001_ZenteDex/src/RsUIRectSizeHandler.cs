/*
 * Copies the size of a target UIRect onto this object's UIWidget. Depending on UpdateKind, this
 * happens once at Start, on each enable, or every frame. Awake caches the components, so assigning
 * a different TargetRect later is not picked up.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;

public class RsUIRectSizeHandler : MonoBehaviour
{
    public enum eUpdateKind
    {
        onEnable,
        onUpdate,
        onStart,
    }

    public UIRect TargetRect;
    public eUpdateKind UpdateKind = eUpdateKind.onUpdate;

    protected UIWidget myWidget = null;
    protected UIPanel targetPanel = null;
    protected UIWidget targetWidget = null;

    /// <summary>
    /// Awake runs before the first OnEnable, so the onEnable mode already has the cached components
    /// the first time it runs.
    /// </summary>
    public void Awake()
    {
        myWidget = gameObject.GetComponent<UIWidget>();
        if (TargetRect != null) {
            targetPanel = TargetRect.GetComponent<UIPanel>();
            targetWidget = TargetRect.GetComponent<UIWidget>();
        }
    }

    public void Start()
    {
        if (UpdateKind == eUpdateKind.onStart)             
            UpdateRectSize();
    }
    
    protected virtual void OnEnable()
    {
        if (UpdateKind == eUpdateKind.onEnable) {
            UpdateRectSize();
        }
    }

    public void Update()
    {
        if (UpdateKind == eUpdateKind.onUpdate) {
            UpdateRectSize();
        }
    }

    /// <summary>
    /// A UIWidget on the target takes precedence over a UIPanel. Panel sizes are floats and are
    /// floored, so 120.7 becomes 120. Nothing changes if this object has no UIWidget or the target
    /// has neither component.
    /// </summary>
    public void UpdateRectSize()
    {
        if (myWidget != null) {
            if (targetWidget != null) {
                myWidget.width = targetWidget.width;
                myWidget.height = targetWidget.height;
            }
            else if (targetPanel != null) {
                myWidget.width = Mathf.FloorToInt(targetPanel.width);
                myWidget.height = Mathf.FloorToInt(targetPanel.height);
            }
        }
    }
}
