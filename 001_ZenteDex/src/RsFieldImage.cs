/*
 * Drives a static field sprite (a tk2d sprite, a Unity SpriteRenderer, or both on the same object)
 * inside the shared depth-sorting scheme of RsFieldDepthChecker. Its kind chooses the room layer,
 * and for YDepth it adds a priority based on y ahead of ImagePriority. Sorting orders and the
 * visible colour are applied to whichever sprite components exist. A release on the image can run
 * an attached action controller for the room character when the base class has not handled it and
 * the game is outside edit and timer modes. ExecuteInEditMode makes Awake run in the editor as
 * well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsFieldImage : RsFieldDepthChecker
{
    public enum eKind
    {
        Background = 0,
        YDepth,
        FloorEdge,
        Stair,
        Roof,
        Window,
        Light,
        StairOver,
        FloorOver,
        WallOver
    }
    public eKind ImageKind = eKind.Background;
    public int ImagePriority = 0;

    public Color TintColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    protected Color VisibleColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    protected Color EditorUpdateTintColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    protected int lastPriority = 0;
    protected tk2dBaseSprite tk2dSprite = null;
    protected SpriteRenderer unitySprite = null;
    public RsFieldActionCtrl mActionCtrl;

    protected override void Awake()
    {
        base.Awake();
        tk2dSprite = gameObject.GetComponent<tk2dBaseSprite>();
        unitySprite = gameObject.GetComponent<SpriteRenderer>();
        InitDepthPriority();
        EditorUpdateTintColor = TintColor;

        if (mActionCtrl == null)
        {
            // When no action controller is assigned in the inspector, the first one found on this
            // object or its children is used.
            mActionCtrl = gameObject.GetComponentInChildren<RsFieldActionCtrl>();
        }
    }

    void InitDepthPriority()
    {
        // Priorities are built once here from the position at Awake time; moving the image later
        // does not update them.
        FinalDepthPriorityList.Clear();

        if (ImageKind == eKind.YDepth)
        {
            // Lower images sort higher: y 2.345 gives -FloorToInt(234.5) = -234, and y -1.2 gives
            // 120. ImagePriority then breaks ties between images on the same row.
            FinalDepthPriorityList.Add(-Mathf.FloorToInt(transform.position.y * 100));
            FinalDepthPriorityList.Add(ImagePriority);
        }
        else
        {
            FinalDepthPriorityList.Add(ImagePriority);
        }
        FinalDepthPriorityArray = FinalDepthPriorityList.ToArray();
    }

    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        // Each component present takes the next order, and depth is passed by ref so the caller's
        // counter moves past them. Starting at 10 with both components: tk2d gets 10, Unity gets
        // 11, and depth ends at 12.
        if (tk2dSprite != null)
        {
            tk2dSprite.SortingLayerName = sortinglayerName;
            tk2dSprite.SortingOrder = depth++;
        }

        if (unitySprite != null)
        {
            unitySprite.sortingLayerName = sortinglayerName;
            unitySprite.sortingOrder = depth++;
        }
    }

    /// <summary>
    /// ObjectManager에서 투명도가 다른 Image가 겹칠 경우 투명도를 계산해서 시각적으로 처리해준다.
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public override UnityEngine.Color GetSpriteVisibleColor(eVisibleColor Kind)
    {
        // Only the Tint kind is tracked here; every other kind reads as white.
        if (Kind == eVisibleColor.Tint)
        {
            return VisibleColor;
        }
        return Color.white;
    }

    public override void SetSpriteVisibleColor(eVisibleColor Kind, Color newVisibleColor)
    {
        if (Kind == eVisibleColor.Tint)
        {
            VisibleColor = newVisibleColor;
            if (tk2dSprite != null)
            {
                // The shown colour is the visible colour multiplied component by component with
                // the inspector TintColor, so transparency from overlaps and the fixed tint
                // combine.
                tk2dSprite.color = newVisibleColor * TintColor;
            }

            if (unitySprite != null)
            {
                unitySprite.color = newVisibleColor * TintColor;
            }
        }
    }

    public override RsFieldDepthChecker.eLayerKind GetRoomLayerKind()
    {
        // Any kind with no case falls through to NoSetting.
        switch (ImageKind)
        {
            case eKind.Background: return RsFieldDepthChecker.eLayerKind.Image_Background;
            case eKind.YDepth: return RsFieldDepthChecker.eLayerKind.Image_YDepth;
            case eKind.FloorEdge: return RsFieldDepthChecker.eLayerKind.Image_FloorEdge;
            case eKind.Roof: return RsFieldDepthChecker.eLayerKind.Image_Roof;
            case eKind.Stair: return RsFieldDepthChecker.eLayerKind.Image_Stair;
            case eKind.Light: return RsFieldDepthChecker.eLayerKind.Image_Light;
            case eKind.Window: return RsFieldDepthChecker.eLayerKind.Image_Window;
            case eKind.StairOver: return RsFieldDepthChecker.eLayerKind.Image_StairOver;
            case eKind.FloorOver: return RsFieldDepthChecker.eLayerKind.Image_FloorOver;
            case eKind.WallOver: return RsFieldDepthChecker.eLayerKind.Image_WallOver;
            default: return RsFieldDepthChecker.eLayerKind.NoSetting;
        }
    }


    public void Update()
    {
    }

    public override bool OnReleaseObject(bool isCancel)
    {
        // The action runs only if the base class did not handle the release and the game is
        // neither in edit mode nor showing a timer. The result is true only when the action ran.
        bool result = base.OnReleaseObject(isCancel);
        if (!ObjectManager.instance.isEditMode && !ObjectManager.instance.isShowTimer && mActionCtrl != null && !result)
        {
            mActionCtrl.DoAction(RsObjectHandler.UniqueRoomCharHandler);
            return true;
        }
        else
        {
            return false;
        }
    }
}
