/*
 * Shows one quest in a scrolling quest list: the requesting NPC model, frames tinted by quest
 * type, new and clear tags, a progress gauge and a remaining-time label. OnSpawnedDrawItem unpacks
 * ItemSlotData and calls SetSlotInfo, which reads the quest's table row and fills the widgets.
 * When an hour or less remains, SetSlotInfo starts a coroutine that redraws the countdown every
 * 0.1 seconds against server UTC until it reaches zero. OnDespawnedDrawItem stops those coroutines
 * so a recycled slot does not keep counting for an earlier quest. Tapping opens the quest main
 * window on that quest.
 */
using UnityEngine;
using System.Collections;
using ZenteDex.GameContext;
using System;
using ZenteDex.GameData;

public class RsUILayoutQuestSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Read-only draw data: the quest plus the rect that SetSlotInfo passes to the object handler
    /// as its second clipping rect.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private CDQuestInfo mQuestInfo = null;
        private UIRect mRect = null;

        public ItemSlotData(CDQuestInfo questinfo, UIRect uRect)
        {
            mQuestInfo = questinfo;
            mRect = uRect;
        }

        public CDQuestInfo QuestInfo
        {
            get
            {
                return mQuestInfo;
            }
        }

        public UIRect Rect
        {
            get
            {
                return mRect;
            }
        }
    }

    public delegate void _OnDrawItemClick(RsUILayoutItem item);

    public RsObjectHandler ObjectHandler;
    public UISprite NpcShieldFg;
    public UISprite NpcFg;
    public UILabel eventTag;

    public UILabel LeftTimeValue;
    public UIWidget WidgetRemainTime;

    public UISprite TagTimeAlarm;
    public GameObject TagClear;
    public GameObject TagNew;

    public UIProgressBar GaugeProgress;
    public UISprite QuestGaugeFg;

    public Color ColorTimeNormal;
    public Color ColorTimeAlarm;

    public UIButton btn;
    public RsUIChildWidgetAlign ChildWidgetAlign;

    public void SetSlotInfo(CDQuestInfo QuestInfo, UIRect Rect)
    {
        // Turning the button off and on again resets its state, so a recycled slot starts from the
        // normal look.
        btn.isEnabled = false;
        btn.isEnabled = true;

        // Table row keyed by quest id. The NPC to display, the quest type and the text limit time
        // all come from it.
        DBC_QuestInfoTable QuestTableData = ZenteDex.GameData.DBC_QuestInfoTable.GetData(QuestInfo.m_QuestId);

        if (ObjectHandler != null)
        {
            ObjectHandler.ClippingRectSecond = Rect;
        }

        ObjectHandler.DisplayType = RsObjectHandler.eDisplay.Npc;
        ObjectHandler.DisplayNpcID = QuestTableData.ReqNpcId;
        ObjectHandler.SpawnObject();

        // One colour per quest type tints the NPC frame, the shield and the gauge together. Types
        // outside main, sub and event get white.
        Color ResultColor = GetQuestTypeColor(QuestTableData.QuestType);
        if (NpcFg != null)
        {
            NpcFg.color = ResultColor;
        }

        if (NpcShieldFg != null)
        {
            NpcShieldFg.color = ResultColor;
        }

        if (QuestGaugeFg != null)
        {
            QuestGaugeFg.color = ResultColor;
        }

        if (eventTag != null && QuestTableData.QuestType == Type_QuestType.EVENTQUEST)
        {
            eventTag.gameObject.SetActive(true);
        }
        else if (eventTag != null)
        {
            eventTag.gameObject.SetActive(false);
        }

        if (TagNew != null)
        {
            if (QuestInfo.IsNew)
            {
                TagNew.gameObject.SetActive(true);
            }
            else
            {
                TagNew.gameObject.SetActive(false);
            }
        }

        // A completable quest shows the clear tag and a full gauge and hides the new tag. Any
        // other quest shows the gauge at GetProgressValue.
        if (QuestInfo.IsEnableComplete)
        {
            if (TagClear != null)
            {
                TagClear.gameObject.SetActive(true);
                TagNew.gameObject.SetActive(false);
            }
            GaugeProgress.value = 1f;
        }
        else
        {
            if (TagClear != null)
            {
                TagClear.gameObject.SetActive(false);
            }
            GaugeProgress.gameObject.SetActive(true);
            GaugeProgress.value = QuestInfo.GetProgressValue();
        }

        // Valrinor quests take their expiry from the server quest data, where 0 means no limit; other
        // quests take it from the table's LimitTimeEnd text, where empty means no limit.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            if (QuestInfo.endLimitTime == 0)
            {
                LeftTimeValue.text = string.Empty;
                LeftTimeValue.gameObject.SetActive(false);
                TagTimeAlarm.gameObject.SetActive(false);
            }
            else
            {
                LeftTimeValue.gameObject.SetActive(true);

                int intRtn = (int)QuestInfo.endLimitTime;
                DateTime EndDate = RsUtil.UnixTimeStampToDateTime(QuestInfo.endLimitTime);

                LeftTimeValue.text = RsUtil.GetLabelTime(intRtn);

                // The range 0..3600 seconds, one hour or less, switches to the alarm colour and
                // tag and hands off to the countdown coroutine. For example, 1800 gives the alarm,
                // 7200 gives the normal colour, and a negative value shows the expired text
                // instead.
                if (0 <= intRtn && intRtn <= 3600)
                {
                    LeftTimeValue.color = ColorTimeAlarm;
                    TagTimeAlarm.gameObject.SetActive(true);

                    StartCoroutine(UpdateExpireTime(QuestInfo.endDateTime));
                }
                else
                {
                    LeftTimeValue.color = ColorTimeNormal;
                    TagTimeAlarm.gameObject.SetActive(false);

                    if (0 > intRtn)
                    {
                        LeftTimeValue.text = RsString.Get(Ref_GameString.Time_Expired);
                    }
                }
                
            }
        }
        else
        {
            if (QuestTableData.LimitTimeEnd.Length == 0)
            {
                LeftTimeValue.text = string.Empty;
                LeftTimeValue.gameObject.SetActive(false);
                TagTimeAlarm.gameObject.SetActive(false);
            }
            else
            {
                LeftTimeValue.gameObject.SetActive(true);

                // The table text is parsed by Convert.ToDateTime and compared with local
                // DateTime.Now. The cast truncates toward zero, so 90.7 seconds becomes 90, and
                // anything between -1 and 0 becomes 0, which counts as alarm.
                DateTime EndDate = Convert.ToDateTime(QuestTableData.LimitTimeEnd);
                TimeSpan LeftTime = EndDate - DateTime.Now;
                int intRtn = (int)LeftTime.TotalSeconds;


                LeftTimeValue.text = RsUtil.GetLabelTime(intRtn);

                if (0 <= intRtn && intRtn <= 3600)
                {
                    LeftTimeValue.color = ColorTimeAlarm;
                    TagTimeAlarm.gameObject.SetActive(true);

                    StartCoroutine(UpdateExpireTime(EndDate));
                }
                else
                {
                    LeftTimeValue.color = ColorTimeNormal;
                    TagTimeAlarm.gameObject.SetActive(false);

                    if (0 > intRtn)
                    {
                        LeftTimeValue.text = RsString.Get(Ref_GameString.Time_Expired);
                    }
                }
            }
        }

    }


    IEnumerator UpdateExpireTime(int remainTime)
    {
        while (remainTime > 0)
        {
            if (remainTime > 0)
            {
                LeftTimeValue.text = RsUtil.GetLabelTime(remainTime);
            }
            else
            {
                LeftTimeValue.color = ColorTimeNormal;
                TagTimeAlarm.gameObject.SetActive(false);
                LeftTimeValue.text = RsString.Get(Ref_GameString.Time_Expired);
            }

            yield return new WaitForSeconds(0.1f);
        }

        yield return null;

    }

    /// <summary>
    /// Recomputes the remaining whole seconds from EndData and the server's UTC clock every 0.1
    /// seconds. intRtn starts at 1 so the loop body runs at least once. When the value drops to
    /// zero or below, the loop writes the expired text, restores the normal colour, hides the alarm
    /// tag, and ends after one more wait.
    /// </summary>
    IEnumerator UpdateExpireTime(DateTime EndData)
    {
        int intRtn = 1;
        float sizeX = WidgetRemainTime.localSize.x;

        while (intRtn > 0)
        {
            TimeSpan LeftTime = EndData - RsNetwork.CalculateServerUtcNow;
            intRtn = (int)LeftTime.TotalSeconds;

            if (intRtn > 0)
            {
                LeftTimeValue.text = RsUtil.GetLabelTime(intRtn);

                // A change in the countdown text can resize the remain-time widget. Only when its
                // width actually changes is the layout refreshed, which avoids a refresh on every
                // tick.
                if (sizeX != WidgetRemainTime.localSize.x)
                {
                    sizeX = WidgetRemainTime.localSize.x;

                    EventExecuteUpdateInfo();
                }
            }
            else
            {
                LeftTimeValue.color = ColorTimeNormal;
                TagTimeAlarm.gameObject.SetActive(false);
                LeftTimeValue.text = RsString.Get(Ref_GameString.Time_Expired);
            }

            yield return new WaitForSeconds(0.1f);
        }

        yield return null;

    }

    public void Empty()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The colours are read from the room quest window, so that window must exist whenever a slot
    /// is filled.
    /// </summary>
    Color GetQuestTypeColor(Type_QuestType QuestType)
    {
        switch (QuestType)
        {
            case Type_QuestType.MAINQUEST:
                return RsUIMode.WindowRoomQuest.QuestTypeMain;
            case Type_QuestType.SUBQUEST:
                return RsUIMode.WindowRoomQuest.QuestTypeSub;
            case Type_QuestType.EVENTQUEST:
                return RsUIMode.WindowRoomQuest.QuestTypeEvent;
            default:
                return Color.white;
        }
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // This is an exact type check, so draw data of a subclass of ItemSlotData is not drawn by
        // this slot.
        if (null != owner.mDrawData && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = owner.mDrawData as ItemSlotData;

            if (slotData.QuestInfo != null)
            {
                SetSlotInfo(slotData.QuestInfo, slotData.Rect);
            }

            EventExecuteUpdateInfo();

            // UpdateRect is returned only when the slot was filled from ItemSlotData. Any other
            // draw data returns None.
            return eRsLayoutSpawnResult.UpdateRect;
        }

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
        // Stops the countdown coroutine, so it cannot keep writing into a slot that is being
        // reused.
        StopAllCoroutines();
    }


    public void OnDrawItemClick()
    {
        if (null != OwnerDrawData && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = OwnerDrawData as ItemSlotData;

            // Both branches open the same quest. A new quest also hides its new tag at once.
            if (slotData.QuestInfo.IsNew)
            {
                if (TagNew != null)
                {
                    TagNew.gameObject.SetActive(false);
                }

                RsUIMode.WindowQuestMain.SetQuestInfo(slotData.QuestInfo.m_QuestId);
            }
            else
            {
                RsUIMode.WindowQuestMain.SetQuestInfo(slotData.QuestInfo.m_QuestId);
            }
        }
    }

}
