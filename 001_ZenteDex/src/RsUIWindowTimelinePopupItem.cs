/*
 * Turns a list of ContentInfo entries into item-slot draw data in the same order and hands it to
 * the scroll view's automatic layout. Zone-open contents get the zone icon type, all others the
 * item icon type, and each slot is clipped by ClippingRect.
 */
using System;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

public class RsUIWindowTimelinePopupItem : RsUIWindow
{
    public RsUILayoutScrollView ItemScrollView;
    public UIRect ClippingRect;

    public void SetItemList(List<ContentInfo> Contents)
    {
        List<RsUILayoutItem.DrawData> datas = new List<RsUILayoutItem.DrawData>();

        foreach (ContentInfo item in Contents)
        {
            if (item.Type == Ref_OpenContentType.ZONEOPEN)
            {
                datas.Add(new RsUILayoutTimelinePopupItemSlot.ItemSlotData(item.ID, Ref_IconDataType.ZONE, ClippingRect));            
            }
            else
            {
                datas.Add(new RsUILayoutTimelinePopupItemSlot.ItemSlotData(item.ID, Ref_IconDataType.ITEM, ClippingRect));
            }
        }
        UpdateLayoutScrollView(datas);
    }
    
    private void UpdateLayoutScrollView(List<RsUILayoutItem.DrawData> ItemDatas)
    {
        // Without a scroll view the layout is skipped, but EventExecuteUpdateInfo still runs.
        if (ItemScrollView != null)
        {
            // 자동 라인 갯수에따라 세팅 ( 줄바꿈 포함 )
            ItemScrollView.AutoSettingLayout(false, ItemDatas.Count, ItemDatas);
        }

        EventExecuteUpdateInfo();
    }
}
