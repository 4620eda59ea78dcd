/*
 * Shows one friend's profile picture in a food-eating list and opens that player's profile on
 * click. Blocked or blocking players and invalid users get the NPC sprite and a cleared picture,
 * and clicking them does nothing. Other players get their profile URL loaded.
 */
using UnityEngine;
using ZenteDex.Network;

public class RsUILayoutFoodEatFriendSlot : RsUILayoutDrawItem
{
    //============================================================================
    // slot data
    //============================================================================
    //==========================================================================
    public class SlotData : RsUILayoutItem.DrawData
    {
        /// <summary>
        /// Values are copied from the CDProfileImageSlot at construction, so later changes to that
        /// slot are not seen here.
        /// </summary>
        public string PlayerID = null;
        public string ProfileUrl = null;
        public bool IsInvalidUser = false;

        public SlotData(CDProfileImageSlot slot)
        {
            this.PlayerID = slot.PlayerID;
            this.ProfileUrl = slot.ProfileUrl;
            this.IsInvalidUser = slot.IsInvalidUser;
        }
    }

    //============================================================================
    // inspector members
    //============================================================================
    //==========================================================================
    public RsUIUrlImageLoader ImageLoader;
    public UISprite NpcImageSprite;

    //============================================================================
    // member methods
    //============================================================================
    //==========================================================================
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // When there is no slot data, the slot keeps whatever it last displayed.
        SlotData slotData = this.GetDrawData<SlotData>();
        if (slotData == null) { }
        else if(RsUtil.IsBlockOrBlocker(slotData.PlayerID) || slotData.IsInvalidUser == true)
        {
            RsUtil.SetActive(this.NpcImageSprite, true);
            // A null URL is passed so blocked or invalid users get no picture, with the NPC sprite
            // shown instead.
            RsUtil.SetProfileImage(null, this.ImageLoader, null, true, true, null, true);
        }
        else
        {
            RsUtil.SetActive(this.NpcImageSprite, false );
            RsUtil.SetProfileImage(slotData.ProfileUrl, ImageLoader, null, true, true, null, true);
        }

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
        // The loader is cleared on despawn so a reused slot does not show the previous player's
        // picture.
        this.ImageLoader.SetProfileImage(null, true, null);
    }

    protected override void OnClick()
    {
        base.OnClick();

        SlotData slotData = this.GetDrawData<SlotData>();
        // Same gate as spawning: missing data, blocked relations and invalid users send no profile
        // request.
        if (slotData == null) { }
        else if(RsUtil.IsBlockOrBlocker(slotData.PlayerID) || slotData.IsInvalidUser == true){ }
        else
        {
            // 유저 프로필을 요청한다
            RsTask.Get.Request(RsRequest._GetUserProfile(slotData.PlayerID));
        }
    }
}
