/*
 * Shows or clears the tutorial drag guide. Each entry of DragTypeList is turned into an NGUI-space
 * position by reading the same index from DragGuideTarget, DragGuideTargetItemId or
 * TargetUI_Names. The whole list of positions then goes to RsTutorialManager.MoveDragGuide
 * together with the duration, the guide UI type and the target item id. The lists run in parallel,
 * so entry i of DragTypeList reads index i of whichever list its type needs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
[RsTaskTitleAttribute("드래그 가이드")]
public class RsTask_TutorialStep_Drag : RsTask_TutorialStep
{
    /// <summary>
    /// When true, the step clears the guide instead of building a new one.
    /// </summary>
    public bool isStopDrag;
    public float drag_Duration;
    public TDragGuideUIType DragGuideUIType;
    public int drag_TargetItemId;

    /// <summary>
    /// Defines both the number of guide points and their order. Each of the other lists needs an
    /// entry at every index whose type reads it.
    /// </summary>
    public List<TDragPostionType> DragTypeList = new List<TDragPostionType>();
	public List<Vector2> DragGuideTarget = new List<Vector2>();
    public List<int> DragGuideTargetItemId = new List<int>();
    public List<string> TargetUI_Names = new List<string>();


    override public IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            RsDebug.Log(eRsDebug.ByTed, "{0} / ignoreUntilNextSavePoint : {1}", GuiTitle(), RsTutorialManager.GET.ignoreUntilNextSavePoint);
            yield return new WaitForEndOfFrame();
            yield break;
        }

        RsDebug.Log(eRsDebug.ByTed, "Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());

        if (!isStopDrag)
        {
            List<Vector3> posList = new List<Vector3>();
            for (int i = 0; i < DragTypeList.Count; ++i)
            {
                // An entry that cannot be resolved stays at Vector3.zero and is still added. This
                // keeps posList the same length as DragTypeList. Causes include an item with no
                // placed object, a widget that is not found, or a type with no branch here.
                Vector3 pos = new Vector3();

                if (DragTypeList[i] == TDragPostionType.TileCoord)
                {
					// The Vector2 components are truncated to ints, so (3.7, 2.2) becomes tile
					// (3,2).
					TileCoord coord = new TileCoord((int)DragGuideTarget[i].x, (int)DragGuideTarget[i].y);
                    pos = RsUtil.CalcWorldToNgui(RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord, eRsFieldZValue.Zero));
                    RsDebug.Log(eRsDebug.ByTed, "0. posList : coord = {0}, pos = {1} ", coord.ToString(), pos);
                }

                else if (DragTypeList[i] == TDragPostionType.Position)
                {
                    pos = RsUtil.CalcWorldToNgui(DragGuideTarget[i]);
                }

                else if (DragTypeList[i] == TDragPostionType.ItemId)
                {
                    TileCoord coord = new TileCoord();
                    if (FindItemCoord(DragGuideTargetItemId[i], out coord))
                    {
                        // Uses the tile of the first placed object with that item id, as chosen by
                        // FindItemCoord.
                        pos = RsUtil.CalcWorldToNgui(RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord, eRsFieldZValue.Zero));
                    }
                }

                else if (DragTypeList[i] == TDragPostionType.UIButtonName)
                {
                    UIWidget targetWidget = this.GetUIItem(TargetUI_Names[i]);
                    // UI targets use the widget's transform position as is, without the
                    // world-to-NGUI conversion applied to field positions.
                    if (targetWidget != null)
                        pos = targetWidget.transform.position;
                }
                
                else if (DragTypeList[i] == TDragPostionType.UISpriteName)
                {
                    UIWidget targetWidget = this.GetUISprite(TargetUI_Names[i]);
                    if (targetWidget != null)
                        pos = targetWidget.transform.position;
                }

            
                RsDebug.Log(eRsDebug.ByTed, "1. posList = {0}", pos);
                posList.Add(pos);
            }

            RsTutorialManager.GET.MoveDragGuide(posList, this.drag_Duration, this.DragGuideUIType, drag_TargetItemId);
        }
        else
        {
            RsTutorialManager.GET.ClearDragGuide();
        }

        yield return new WaitForFixedUpdate();
    }


    /// <summary>
    /// Returns the tile of the first placed furniture object with the given item id. An item id of
    /// 0, or no placed object, yields (0,0) and false.
    /// </summary>
    public bool FindItemCoord(int itemId, out TileCoord Coord)
    {
        if (itemId != 0)
        {
            List<RsPlacementObject> list = ObjectManager.instance.GetFurnituresByItemId(itemId);

            if (list.Count > 0)
            {
                Coord = list[0].MyCoord;
                return true;
            }
        }

        Coord = new TileCoord(0, 0);
        return false;
    }


    /// <summary>
    /// Scans the active RsUIButtons by GameObject name. Extra names that are empty are ignored. The
    /// loop does not stop at a match, so the last matching button wins. When a button has no
    /// UIWidget of its own, the first one among its children is used.
    /// </summary>
    private UIWidget GetUIItem(string targetName, string targetName2 = "", string targetName3 = "")
    {
        RsUIButton[] btnArray = NGUITools.FindActive<RsUIButton>();
        UIWidget targetWidget = null;

        for (int i = 0; i < btnArray.Length; ++i)
        {
            string gameObjName = btnArray[i].gameObject.name;
            if (gameObjName == targetName || (targetName2 != string.Empty && gameObjName == targetName2) || (targetName3 != string.Empty && gameObjName == targetName3))
            {
                targetWidget = btnArray[i].gameObject.GetComponent<UIWidget>();
                if (targetWidget == null)
                {
                    targetWidget = btnArray[i].gameObject.GetComponentInChildren<UIWidget>();
                }
            }
        }
        return targetWidget;
    }

    /// <summary>
    /// Works like GetUIItem, but scans active UISprites instead of buttons.
    /// </summary>
    private UIWidget GetUISprite(string targetName, string targetName2 = "", string targetName3 = "")
    {
        UISprite[] spriteArray = NGUITools.FindActive<UISprite>();
        UIWidget targetWidget = null;

        for (int i = 0; i < spriteArray.Length; ++i)
        {
            string gameObjName = spriteArray[i].gameObject.name;
            if (gameObjName == targetName || (targetName2 != string.Empty && gameObjName == targetName2) || (targetName3 != string.Empty && gameObjName == targetName3))
            {
                targetWidget = spriteArray[i].gameObject.GetComponent<UIWidget>();
                if (targetWidget == null)
                {
                    targetWidget = spriteArray[i].gameObject.GetComponentInChildren<UIWidget>();
                }
            }
        }
        return targetWidget;
    }




	#region GuiFunctions
	public string GuiTitle()
	{
		return "드래그 가이드";
	}
	public override string GuiDesc()
	{
		return string.Format("{0}", " ");
	}
	#endregion
}
