/*
 * Lists recommended hashtags. Awake removes any child objects already under AttachNode, and each
 * show requests the tag list. SetTagList fills a reusable pool of item instances, growing the pool
 * when needed and hiding unused entries.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;

public class RsUIWindowTimelineHashTagList : RsUIWindow
{
    public GameObject hashtagListItem = null;
    public Transform AttachNode = null;

    List<RsUIListViewHashtag> TagItemList = new List<RsUIListViewHashtag>();

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        List<Transform> tagSlotList = new List<Transform>();
        // Children are gathered first and destroyed afterwards, because destroying inside the
        // index loop would shift childCount and skip entries.
        for (int i = 0; i < AttachNode.childCount; ++i)
        {
            var childnode = AttachNode.GetChild(i);
            if (childnode == null)
                continue;

            tagSlotList.Add(childnode);
        }
        foreach (Transform parents in tagSlotList)
            DestroyImmediate(parents.gameObject);
    }
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        RsTask.Get.Request(RsRequest._Timeline_GetRecommendHashTagsReq());
    }
    public void SetTagList(List<string> tags)
    {
        // The pool only grows. With 3 items and 5 tags, two are created; with 5 items and 3 tags
        // the count is negative and none are created.
        int newItemCount = tags.Count - TagItemList.Count;
        for (int i = 0; i < newItemCount; ++i)
        {
            var tagOb = RsUtil.PrefabToGameObject(hashtagListItem, true, "RsUIWindowTimelineHashTagList.SetTagList");
            tagOb.SetActive(true);
            RsUIListViewHashtag tagItem = null;
            tagItem = tagOb.GetComponent<RsUIListViewHashtag>();
            tagItem.transform.parent = AttachNode;
            tagItem.transform.localPosition = Vector3.zero;
            tagItem.transform.localRotation = Quaternion.identity;
            tagItem.transform.localScale = Vector3.one;
            TagItemList.Add(tagItem);
        }

        // Hiding every item first keeps surplus pooled items hidden after the loop below shows
        // only as many as there are tags.
        foreach (var item in TagItemList)
            item.gameObject.SetActive(false);

        for(int i=0; i<tags.Count; i++)
        {
            string tag = tags[i];
            // A missing leading '#' is added, so 'abc' shows as '#abc'.
            if(tag.StartsWith("#", System.StringComparison.Ordinal) == false)
                tag = string.Format("#{0}", tag);

            TagItemList[i].laTag.text = tag;
            TagItemList[i].gameObject.SetActive(true);
        }
        EventExecuteUpdateInfo();        
    }
}
