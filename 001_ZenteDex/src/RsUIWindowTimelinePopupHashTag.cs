/*
 * Fills a popup with hashtag labels, reusing list items that are created on demand under
 * AttachNode. OnAwakeUI removes whatever children AttachNode starts with, so only items made by
 * SetTagList live there. SetTagList grows TagItemList to the tag count, hides every item, then
 * labels and shows one item per tag in order.
 */
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using UnityEngine;
using Valrinor;

public class RsUIWindowTimelinePopupHashTag : RsUIWindow
{
    public GameObject hashtagListItem;
    public UIScrollBar ScrollBar;
    public Transform AttachNode;
    public RsUILayoutScrollView HashTagScrollView;

    List<RsUILayoutItem> LayoutItemList = new List<RsUILayoutItem>();
    List<RsUIListViewHashtag> TagItemList = new List<RsUIListViewHashtag>();

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // Children are gathered first and destroyed afterwards, so destroying does not shift the
        // indexes the loop is reading by childCount.
        List<Transform> tag_list = new List<Transform>();

        for (int i = 0; i < AttachNode.childCount; ++i)
        {
            Transform trans = AttachNode.GetChild(i) ;
            if(trans == null)
                continue;

            tag_list.Add(trans);
        }

        foreach (Transform trans in tag_list)
        {
            DestroyImmediate(trans.gameObject);
        }
    }

    public void SetTagList(List<string> tags)
    {
        // Zero or negative when enough items already exist, so nothing is created; e.g. 5 tags
        // with 3 items adds 2.
        int addCount = tags.Count - TagItemList.Count;
        for (int i = 0; i < addCount; ++i)
        {
            GameObject newItem = RsUtil.PrefabToGameObject(hashtagListItem, true, "RsUIWindowTimelinePopupHashTag.SetTagList");
            newItem.SetActive(true);

            RsUIListViewHashtag itemComp = null;
            itemComp = newItem.GetComponent<RsUIListViewHashtag>();
            
            // Parenting and resetting the local transform puts the item at AttachNode's origin
            // with unit scale.
            itemComp.transform.parent = AttachNode;
            itemComp.transform.localPosition = Vector3.zero;
            itemComp.transform.localRotation = Quaternion.identity;
            itemComp.transform.localScale = Vector3.one;
            
            TagItemList.Add(itemComp);
        }

        // Hiding everything first keeps surplus items from a longer earlier list hidden; e.g. 2
        // tags after 5 leaves items 3 to 5 off.
        foreach (RsUIListViewHashtag tagItem in TagItemList)
        {
            tagItem.gameObject.SetActive(false);
        }
        for (int i = 0; i < tags.Count; ++i)
        {
            TagItemList[i].laTag.text = tags[i];
            TagItemList[i].gameObject.SetActive(true);
            
        }

        EventExecuteUpdateInfo();
    }
}
