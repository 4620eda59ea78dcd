/*
 * Request slot for a friend's request, showing either a wait panel or the request info with an
 * optional denied mark, plus the friend's profile picture. SetRequestSlot records the state and
 * toggles those widgets. It fills the base count and reward labels only outside the wait state,
 * then loads the picture. A tap pays to skip a wait, resets an already-done request, or opens the
 * request details; on Valrinor the profile is fetched first.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsUILayoutRequestFriendSlot : RsUILayoutRequestBaseSlot
{
    public class RequestFriendSlotData : RequestSlotData
    {
        public RequestFriendSlotData(CDRequestItem cdRequestItem)
        {
            this.cdRequestItem = cdRequestItem;
        }
    }

    /// <summary>
    /// Copy of the request state taken at the last SetRequestSlot call.
    /// </summary>
    [HideInInspector]
    public eOtherRequestState otherState = eOtherRequestState.Normal;

    public UIWidget m_WaitWidget;
    public UIWidget m_RequestInfoWidget;

    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_DefaultProfileSprite;
    public UISprite m_DeniedSprite;

    public override void SetRequestSlot(RequestSlotData Data)
    {
        // cdRequestItem is used without a check, so this slot needs draw data that carries a
        // request item.
        otherState = Data.cdRequestItem.RequestState;
        RsUtil.SetActive(m_WaitWidget, otherState == eOtherRequestState.Wait);
        // For example, Wait shows only the wait widget, Normal shows the info panel, and
        // AlreadyDone shows the info panel plus the denied sprite.
        RsUtil.SetActive(m_RequestInfoWidget, otherState == eOtherRequestState.Normal || otherState == eOtherRequestState.AlreadyDone);
        RsUtil.SetActive(m_DeniedSprite, otherState == eOtherRequestState.AlreadyDone);

        if (otherState != eOtherRequestState.Wait)
        {
            base.SetRequestSlot(Data);
        }

        SetRequestFriendSlot(Data);
    }

    void SetRequestFriendSlot(RequestSlotData Data)
    {
        RequestFriendSlotData FriendData = Data as RequestFriendSlotData;
        // Both a RequestFriendSlotData and a URL loader are needed; otherwise no picture is set.
        if (FriendData != null && m_UrlLoader != null)
        {
            // Valrinor stores the picture URL in the brief profile, checked for null at each step.
            // Other kinds pass friendInfo directly.
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                if (FriendData.cdRequestItem != null && FriendData.cdRequestItem.valrinorFriendInfo != null
                    && FriendData.cdRequestItem.valrinorFriendInfo.briefProfile != null)
                {
                    RsUtil.SetProfileImage(FriendData.cdRequestItem.valrinorFriendInfo.briefProfile.profileUrl, m_UrlLoader, m_DefaultProfileSprite, true, true);
                }
            }
            else
            {
                RsUtil.SetProfileImage(FriendData.cdRequestItem.friendInfo, m_UrlLoader, m_DefaultProfileSprite);
            }
            
        }
    }

    public override void OnClickRequestSlot(RequestSlotData Data)
    {
        if (Data != null && Data.cdRequestItem != null)
        {
            // States not listed here do nothing on tap.
            switch (Data.cdRequestItem.RequestState)
            {
                case eOtherRequestState.Wait: // PassTime
                    {
                        _Pass_WaitTime_Request();
                    }
                    break;
                case eOtherRequestState.AlreadyDone:
                    // An already-done request is reset without the extra flag that the paid wait
                    // pass sends.
                    RsTask.Get.Request(RsRequest._Reset_Request(Data.cdRequestItem), RsTaskRequestInfo.eLoadingIcon_Widget);
                    break;
                case eOtherRequestState.Normal:
                    {
                        RequestFriendSlotData FriendData = Data as RequestFriendSlotData;
                        if (FriendData == null)
                        {
                            RsDebug.LogError("RsUILayoutRequestFriendSlot.OnClickRequestSlot() RequestFriendSlotData is Null!");
                            return;
                        }

                        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                        {
                            // Valrinor fetches the friend's profile before the details window opens;
                            // other kinds open the window directly.
                            RsTask.Get.Request(RsRequest._GetProfile_RequestInfo(FriendData), RsTaskRequestInfo.eLoadingIcon_Widget);
                        }
                        else
                        {
                            RsUIMode.WindowRequestInfo.SetRequestInfoByFriend(FriendData);
                        }
                    }
                    break;

            }
        }
    }
}
