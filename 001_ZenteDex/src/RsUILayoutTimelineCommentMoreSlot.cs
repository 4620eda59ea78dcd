/*
 * A click on this trailing list slot, once it holds draw data, asks the timeline post window for
 * its next comments.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;


public class RsUILayoutTimelineCommentMoreSlot : RsUILayoutDrawItem
{
	public RsUITweenAnimPlayer Loading;

	public class CommentMoretSlotData : RsUILayoutItem.DrawData
	{

	}

	public void OnDrawItemClick()
	{
        if (OwnerDrawData != null)
        {
            RsUIMode.WindowTimelinePost.GetNextComment();
        }
	}
}
