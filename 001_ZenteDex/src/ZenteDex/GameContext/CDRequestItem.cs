/*
 * Represents one request entry and runs the countdown for a waiting request through its CDTimer
 * base. The four constructors cover a Valrinor player request, a Valrinor NPC request, a DB player
 * or friend request, and a DB NPC request. A Valrinor entry gets its wait end time from the source
 * modTime through SetValrinorWaitTime. A DB entry is given its end time and runs SetWaitTime. Both
 * call InitTimer with the remaining seconds and store the full wait length in WaitGapValue for
 * WaitEndTimeProgressValue. When UpdateTimer sees RemainSeconds reach zero, it either runs a
 * one-shot callback and resets the state to Normal, or asks the network layer for a fresh request
 * list.
 */
using System;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// One request entry. It is filled either from Valrinor data (UserRequest or NpcRequest) or from
    /// DB fields; the properties read the source object first.
    /// </summary>
    public class CDRequestItem : CDTimer
    {
        /// <summary>
        /// Set only by the Valrinor player constructor. When present, it takes priority in ItemId,
        /// ItemCount, RewardValue and CommissionValue.
        /// </summary>
        public UserPlayerRequest    UserRequest;
        public UserNpcRequest       NpcRequest;
        /// <summary>
        /// The table row looked up from NpcRequest.requestDataId. It stays null when the lookup
        /// fails, and the item properties then fall back to the backing fields.
        /// </summary>
        public DBC_RequestData      NpcRequestData;

        /// <summary>
        /// These backing fields are only returned when no Valrinor source supplies the value.
        /// </summary>
        private int                 m_ItemId;
        private int                 m_ItemCount;
        private int                 m_RewardValue;
        private int                 m_CommissionValue;
        private int                 m_RequestDataId;
        
        public eRequestType         RequestType;
        public eOtherRequestState   RequestState;
        public string               UserId;
        public long                 UniqueKey;
        public RsFriendInfo         friendInfo;

        public delegate void _IsWaitEndTime();
        /// <summary>
        /// Runs once when the countdown reaches zero and is cleared right after by FuncWaitEndTime.
        /// </summary>
        private _IsWaitEndTime      IsWaitEndTimeFunc;

        public DateTime             WaitEndTime = new DateTime();
    
        public ValrinorFriendInfo      valrinorFriendInfo;

        /// <summary>
        /// UserRequest.state is read directly, so a null request throws here. The type defaults to
        /// Me, and friend requests pass Friend along with the friend info.
        /// </summary>
        public CDRequestItem(UserPlayerRequest UserRequest, eRequestType RequestType = eRequestType.Me, ValrinorFriendInfo valrinorFriendInfo = null)
        {
            this.UserRequest = UserRequest;
            this.valrinorFriendInfo = valrinorFriendInfo;
            this.RequestType = RequestType;
            this.RequestState = GetRequestState(UserRequest.state);
            SetValrinorWaitTime();
        }
        
        /// <summary>
        /// A null request or a missing table row is logged and ends construction early. RequestType
        /// and RequestState then keep their default values and no timer is started.
        /// </summary>
        public CDRequestItem(UserNpcRequest NpcRequest)
        {
            this.NpcRequest = NpcRequest;

            if (NpcRequest == null)
            {
                RsDebug.LogError("CDRequestItem() UserNpcRequest is Null!");
                return;
            }

            DBC_RequestData dbcRequestData = DBC_RequestData.GetData(NpcRequest.requestDataId);
            if (dbcRequestData == null)
            {
                RsDebug.LogError("CDRequestItem() DBC_RequestData.GetData({0}) is Null!", NpcRequest.requestDataId);
                return;
            }
            this.NpcRequestData = dbcRequestData;

            this.RequestType = eRequestType.Npc;
            this.RequestState = GetRequestState(NpcRequest.state);
            SetValrinorWaitTime();
        }

        /// <summary>
        /// The item values are assigned through the properties, and with no Valrinor source set
        /// their setters only write the backing fields.
        /// </summary>
        public CDRequestItem(string UserId, 
                             long UniqueKey, 
                             eRequestType RequestType, 
                             eOtherRequestState RequestState, 
                             int ItemId, 
                             int ItemCount, 
                             int RewardValue, 
                             int CommissionValue,
                             DateTime WaitEndTime)
        {
            this.UserId = UserId;
            this.UniqueKey = UniqueKey;
            this.RequestType = RequestType;
            this.RequestState = RequestState;
            this.ItemId = ItemId;
            this.ItemCount = ItemCount;
            this.RewardValue = RewardValue;
            this.CommissionValue = CommissionValue;
            this.WaitEndTime = WaitEndTime;
            SetWaitTime();
        }

        /// <summary>
        /// Used for DB NPC items, so RequestType is always Npc here.
        /// </summary>
        public CDRequestItem(long UniqueKey, eOtherRequestState RequestState, int RequestDataId, DateTime WaitEndTime)
        {          
            this.UniqueKey = UniqueKey;
            this.RequestType = eRequestType.Npc; 
            this.RequestState = RequestState;
            this.RequestDataId = RequestDataId;
            this.WaitEndTime = WaitEndTime;
            SetWaitTime();
        }

        /// <summary>
        /// Maps the numeric server state: 0 gives Normal, 2 gives Wait and 3 gives AlreadyDone. Any
        /// other value, such as 1, gives None.
        /// </summary>
        eOtherRequestState GetRequestState(int state)
        {
            if(state == 0)
            {
                return eOtherRequestState.Normal;
            }
            else if(state == 3)
            {
                return eOtherRequestState.AlreadyDone;
            }
            else if(state == 2)
            {
                return eOtherRequestState.Wait;
            }
            return eOtherRequestState.None;
        }

        /// <summary>
        /// Stays at -1 until a Wait state sets a real duration, so WaitEndTimeProgressValue divides
        /// by -1 before then.
        /// </summary>
        private float WaitGapValue = -1f;
        /// <summary>
        /// Does nothing unless the state is Wait. modTime is treated as a Unix timestamp and the
        /// end time is that moment plus REQUEST_WAIT_TIME_SECOND. For example, with a 600-second
        /// wait read 150.4 s after modTime, the remaining time is Ceiling(449.6) = 450 and
        /// WaitGapValue is 600.
        /// </summary>
        public void SetValrinorWaitTime()
        {
            if (RequestState == eOtherRequestState.Wait)
            {
                long ModTime = 0;
                if (UserRequest != null)
                {
                    ModTime = UserRequest.modTime;
                }
                else if(NpcRequest != null)
                {
                    ModTime = NpcRequest.modTime;
                }
                DateTime DateTimeModTime = RsUtil.UnixTimeStampToDateTime(ModTime);

                WaitEndTime = DateTimeModTime + new TimeSpan(0, 0, 0, RsServerConstants.Get.REQUEST_WAIT_TIME_SECOND);
                // The value is negative when the end time has already passed, and it is handed to
                // InitTimer as it is.
                float remainSec = (float)Math.Ceiling((WaitEndTime - RsTimeSystem.UtcNow).TotalSeconds);
                InitTimer(remainSec);
                WaitGapValue = (float)Math.Ceiling((WaitEndTime - DateTimeModTime).TotalSeconds);
            }
        }

        public int ItemId
        {
            get
            {
                if (UserRequest != null)
                    return UserRequest.itemId;
                else if (NpcRequest != null && NpcRequestData != null)
                    return NpcRequestData.RequestItemId;
                return m_ItemId;
            }
            set
            {
                m_ItemId = value;
            }
        }

        public int ItemCount
        {
            get
            {
                if (UserRequest != null)
                    return UserRequest.itemCount;
                else if (NpcRequest != null && NpcRequestData != null)
                    return NpcRequestData.RequestItemValue;
                return m_ItemCount;
            }
            set
            {
                m_ItemCount = value;
            }
        }

        public int RewardValue
        {
            get
            {
                // The cast applies to unitPrice before the multiply. For example, a price of 50
                // and a count of 4 give 200. A Valrinor NPC item reaches m_RewardValue, which its
                // constructor never sets.
                if (UserRequest != null)
                    return (int)UserRequest.unitPrice * UserRequest.itemCount;
                return m_RewardValue;
            }
            set
            {
                m_RewardValue = value;
            }
        }

        public int CommissionValue
        {
            get
            {
                if (UserRequest != null)
                    return (int)UserRequest.fee;
                return m_CommissionValue;
            }
            set
            {
                m_CommissionValue = value;
            }
        }

        public int RequestDataId
        {
            get
            {
                if (NpcRequest != null)
                    return NpcRequest.requestDataId;
                return m_RequestDataId;
            }
            set
            {
                m_RequestDataId = value;
            }
        }

        /// <summary>
        /// Returns an empty string rather than null when no name source exists.
        /// </summary>
        public string NickName
        {
            get
            {
                // Valrinor profile data is used before DB friend info; with neither, a warning is
                // logged and an empty name returned.
                if (valrinorFriendInfo != null && valrinorFriendInfo.briefProfile != null)
                    return valrinorFriendInfo.briefProfile.nickname;
                else if (friendInfo != null)
                    return friendInfo.NickName;
                else
                    RsDebug.LogWarning("CDRequestItem NickName is Not Found!");

                return string.Empty;
            }
        }
        public void SetFriendInfo(RsFriendInfo friendInfo)
        {
            this.friendInfo = friendInfo;
        }

        /// <summary>
        /// Only moves WaitEndTime to now plus the wait length. The countdown does not start until
        /// SetWaitTime runs with the state at Wait.
        /// </summary>
        public void SetWaitEndTime()
        {
            WaitEndTime = RsTimeSystem.UtcNow + new TimeSpan(0, 0, 0, RsServerConstants.Get.REQUEST_WAIT_TIME_SECOND);
        }
        
        public void CheckWaitTime()
        {
            if ((RequestState == eOtherRequestState.Wait) && (WaitEndTime <= RsTimeSystem.UtcNow))
            {
                RequestState = eOtherRequestState.Normal;
            }
        }

        /// <summary>
        /// gapDT is WaitEndTime minus the wait length, so WaitGapValue always equals
        /// REQUEST_WAIT_TIME_SECOND, such as 600, whatever the end time is.
        /// </summary>
        public void SetWaitTime()
        {
            if (RequestState == eOtherRequestState.Wait)
            {
                float remainSec = (float)Math.Ceiling((WaitEndTime - RsTimeSystem.UtcNow).TotalSeconds);
                InitTimer(remainSec);

                DateTime gapDT = WaitEndTime + new TimeSpan(0, 0, -RsServerConstants.Get.REQUEST_WAIT_TIME_SECOND);
                WaitGapValue = (float)Math.Ceiling((WaitEndTime - gapDT).TotalSeconds);
            }
        }

        /// <summary>
        /// Gives the fraction of the wait that has elapsed. For example, 150 seconds left of 600
        /// gives 1 - 0.25 = 0.75.
        /// </summary>
        public float WaitEndTimeProgressValue
        {
            get
            {

                return 1f - (RemainSeconds / WaitGapValue);
            }
        }
                
        public override void UpdateTimer()
        {
            base.UpdateTimer();

            // With a callback set, the callback runs first and FuncWaitEndTime then clears it and
            // sets Normal. Without one, a full request list refresh is queued through RsTask
            // instead.
            if (RemainSeconds == 0)
            {
                if (IsWaitEndTimeFunc != null)
                {
                    IsWaitEndTimeFunc();
                    FuncWaitEndTime();
                }
                else
                {
                    RsTask.Get.Request(RsRequest._Get_Request_List());
                }
            }
        }

        /// <summary>
        /// Replaces any earlier callback, since only one is held at a time.
        /// </summary>
        public void SetFuncWaitEndTime(_IsWaitEndTime Func)
        {
            IsWaitEndTimeFunc = Func;
        }

        private void FuncWaitEndTime()
        {
            IsWaitEndTimeFunc = null;
            RequestState = eOtherRequestState.Normal;
        }
    }
}
