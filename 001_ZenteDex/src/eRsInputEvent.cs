/// <summary>
/// Input events: downs on ground, depth checker or window, drags, long touch, swipe cancel, escape.
/// </summary>
public enum eRsInputEvent
{
    OnDown,
    OnDown_Ground,
    OnDown_FieldDepthChecker,
    OnDown_Window,
    OnDownUp_Ground,
    OnDownUp_FieldDepthChecker,
    OnDragMove,
    OnLongTouchOut,
    OnClick_ObjectSwipeCancle,
    ESC,
    KeyDown_Esc,
}
