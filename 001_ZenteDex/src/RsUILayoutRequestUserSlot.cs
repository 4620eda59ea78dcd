/*
 * Fills the user's own request slot, which has two modes. SignUp data comes from the parameterless
 * constructor, has no request item, shows the sign-up widget and opens the selection window on
 * click. Normal data carries a request item, shows request info with either a progress or an
 * accept-done widget, and opens the info window on click. The profile image is loaded in both
 * modes.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUILayoutRequestUserSlot : RsUILayoutRequestBaseSlot
{
    public class RequestUserSlotData : RequestSlotData
    {
        /// <summary>
        /// Defaults to SignUp, so data built without a request item is treated as an empty slot.
        /// </summary>
        public eUserRequestState userState = eUserRequestState.SignUp;

        public RequestUserSlotData()
        {
            userState = eUserRequestState.SignUp;
        }

        public RequestUserSlotData(CDRequestItem cdRequestItem)
        {
            userState = eUserRequestState.Normal;
            this.cdRequestItem = cdRequestItem;
        }
    }

    public UIWidget m_SignUpWidget;

    public UIWidget m_RequestInfoWidget;

    public UIWidget m_ProgressWidget;

    public UIWidget m_AcceptDoneWidget;

    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_DefaultProfileSprite;
    /// <summary>
    /// 유저 의뢰슬롯 설정
    /// </summary>
    public override void SetRequestSlot(RequestSlotData Data)
    {
        var userSlotData = Data as RequestUserSlotData;

        if (userSlotData == null)
        {
            RsDebug.LogError("RsUILayoutRequestUserSlot.SetRequestSlot RequestUserSlotData is Null!");
            return;
        }

        if (userSlotData.userState == eUserRequestState.Normal)
        {
            // The base fill runs only in Normal state, because SignUp data has no request item to
            // read.
            base.SetRequestSlot(Data);
        }

        RsUtil.SetActive(m_SignUpWidget, userSlotData.userState == eUserRequestState.SignUp);
        RsUtil.SetActive(m_RequestInfoWidget, userSlotData.userState == eUserRequestState.Normal);

        // Guards SignUp data, whose cdRequestItem is left unset. In that case the progress and
        // accept-done widgets keep their current state.
        if (userSlotData.cdRequestItem != null)
        {
            // AlreadyDone shows the accept-done widget, and every other state shows the progress
            // widget.
            RsUtil.SetActive(m_ProgressWidget, userSlotData.cdRequestItem.RequestState != eOtherRequestState.AlreadyDone);
            RsUtil.SetActive(m_AcceptDoneWidget, userSlotData.cdRequestItem.RequestState == eOtherRequestState.AlreadyDone);
        }

        // Loaded in both states from the current user's main profile URL, with
        // m_DefaultProfileSprite passed as the fallback.
        RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl, m_UrlLoader, m_DefaultProfileSprite, true, true, null, true);
    }


    public override void SetRequestCountInfo(RequestSlotData Data)
    {
        // 유저의 경우 색상표현, 퍼센트표기 안함
        string strRequestItemCount = string.Format("{0}{1}[-]", "[ad8b81FF]", Data.cdRequestItem.ItemCount.ToString());
        RsUtil.SetLabelText(m_RequestItemCountLabel, strRequestItemCount);
        UpdateCountLabelAnchor();

        base.SetIsDoneSprite(Data);
    }


    /// <summary>
    /// 유저 의뢰슬롯 클릭
    /// </summary>
    public override void OnClickRequestSlot(RequestSlotData Data)
    {
        RequestUserSlotData userSlotData = Data as RequestUserSlotData;
        if (userSlotData == null)
        {
            RsDebug.LogError("RsUILayoutRequestUserSlot.OnClickRequestSlot RequestUserSlotData is Null!");
            return;
        }

        // A state other than SignUp or Normal does nothing on click.
        if(userSlotData.userState == eUserRequestState.SignUp)
        {
            RsUIMode.WindowRequestSelect.ShowRequestSelectWindow();
        }
        else if(userSlotData.userState == eUserRequestState.Normal)
        {
            RsUIMode.WindowRequestInfo.SetRequestInfoByUser(userSlotData);
        }
    }
}
