/*
 * Timeline slot that shows a server article's banner image. When tapped, it opens the article's
 * link URL if one is set. Otherwise it opens the timeline post window, but only for slots created
 * with the TimeLine_main window type. Spawning reads the article from AdminBannerSlot draw data,
 * and clicks read it again through OwnerDrawData.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex;

public class RsUILayoutTimelineAdminBannerSlot : RsUILayoutDrawItem
{
    public RsUIUrlImageLoader AdminBannerImage;

    /// <summary>
    /// Pairs an article with the window type it was listed under. OnDrawItemClick uses that window
    /// type to choose what a linkless banner opens.
    /// </summary>
    public class AdminBannerSlot : RsUILayoutItem.DrawData
    {
        public ZenteDex.Network.Article mArticle;

        public eRsWindowType mWindowType = eRsWindowType.None;
        public AdminBannerSlot(ZenteDex.Network.Article atc, eRsWindowType WindowType)
        {
            mArticle = atc;
            mWindowType = WindowType;
        }
    }

    /// <summary>
    /// Loads the article's imageUrl into AdminBannerImage.
    /// </summary>
    public void UpdateSlotInfo(ZenteDex.Network.Article article)
    {
        RsUtil.SetProfileImage(article.imageUrl, AdminBannerImage, null, false, true);
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        if (owner.mDrawData != null)
        {
            AdminBannerSlot adminSlotInfo = owner.mDrawData as AdminBannerSlot;

            if (adminSlotInfo != null)
            {
                UpdateSlotInfo(adminSlotInfo.mArticle);
            }
        }

        // Returns UpdateRect where the other slot types return None.
        return eRsLayoutSpawnResult.UpdateRect;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            AdminBannerSlot adminSlotInfo = OwnerDrawData as AdminBannerSlot;
            if (adminSlotInfo != null)
            {
                // A non-empty linkUrl takes priority and is opened through Application.OpenURL.
                // Only a banner without a link can open the in-app post window.
                if (!string.IsNullOrEmpty(adminSlotInfo.mArticle.linkUrl))
                {
                    Application.OpenURL(adminSlotInfo.mArticle.linkUrl);
                }
                else
                {
                    if (adminSlotInfo.mWindowType == eRsWindowType.TimeLine_main)
                        RsUIMode.WindowTimelinePost.Open(adminSlotInfo.mArticle);
                }
            }
        }
    }
}
