/*
 * Models one object placed on a field, loaded from server or database records and written back
 * into network value objects. The item row is fetched lazily and cached by item ID. Whether the
 * object farms, whether it can be sold, stored or moved, and which prefab it uses are all derived
 * from that row. A farm state is created on demand only for farming items. The SetByDB overloads
 * copy fields in, rebuild the eater list, recompute the upgrade bits packed into FieldObjectState
 * and convert server timestamps to the local clock. ApplyToVO goes the other way. The static
 * Debug_Count tracks instances that have been constructed but not yet finalized.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameContext
{
    public class CDFieldObject : Context, ICloneable
    {
        //--------------------Server & Client ------------------------

        public static long Debug_Count = 0;

        /// <summary>
        /// This and the next four int properties do not store a plain int; they read and write a
        /// SafeInt field through Get and Set.
        /// </summary>
        public int Field_ID
        {
            get
            {
                return m_Field_ID.Get();
            }
            set
            {
                m_Field_ID.Set(value);
            }
        }

        public int Zone_ID
        {
            get
            {
                return m_Zone_ID.Get();
            }
            set
            {
                m_Zone_ID.Set(value);
            }
        }

        public int Item_ID
        {
            get
            {
                return m_Item_ID.Get();
            }
            set
            {
                m_Item_ID.Set(value);
            }
        }

        public int LockedZone_ID
        {
            get
            {
                return m_LockedZone_ID.Get();
            }
            set
            {
                m_LockedZone_ID.Set(value);
            }
        }

        /// <summary>
        /// Besides the server value, SetFoodInfo overwrites this with EatableCnt minus the number
        /// of eaters, floored at 0.
        /// </summary>
        public int RemainCount
        {
            get
            {
                return m_RemainCount.Get();
            }
            set
            {
                m_RemainCount.Set(value);
            }
        }

        /// <summary>
        /// Creates a farm on first read only when FarmingKind is not None, so non-farming items
        /// return null. Assigning null does not stick for farming items, because the next read
        /// creates a fresh CDFarm. Reading this can trigger the ItemData lookup and its error
        /// logging.
        /// </summary>
        public CDFarm CurrentFarm
        {
            get
            {
                if (m_CurrentFarm == null)
                {
                    if (FarmingKind != eFarmingKind.None)
                    {
                        m_CurrentFarm = new CDFarm();
                    }
                }
                return m_CurrentFarm;
            }
            set
            {
                m_CurrentFarm = value;
            }
        }

        /// <summary>
        /// Only PLACEITEM rows with place type PRODUCETYPE count as farming. A COLLECTTYPE farm
        /// type gives CollectFarming and any other farm type gives BaseFarming. A missing row gives
        /// None.
        /// </summary>
        public eFarmingKind FarmingKind
        {
            get
            {
                DBC_ItemData itemData = ItemData;
                if (itemData != null)
                {
                    if ((itemData.ItemType == Ref_ItemType.PLACEITEM) && (itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
                    {
                        if (itemData.FarmType == Type_FarmType.COLLECTTYPE)
                        {
                            return eFarmingKind.CollectFarming;
                        }
                        else
                        {
                            return eFarmingKind.BaseFarming;
                        }
                    }
                }

                return eFarmingKind.None;
            }
        }

        /// <summary>
        /// Cached per item ID: the row is fetched again when nothing is cached or Item_ID has
        /// changed. An Item_ID of 0 is logged but still looked up. A null result is logged and
        /// cached as null, so every later read retries the lookup.
        /// </summary>
        public DBC_ItemData ItemData
        {
            get
            {
                if (m_ItemData == null || m_ItemData.ItemId != Item_ID)
                {
                    if (Item_ID == 0)
                    {
                        RsDebug.LogError("CDInventoryStackItem.Item_ID is Empty!");
                    }
                    m_ItemData = DBC_ItemData.GetData(Item_ID, true);
                    if (m_ItemData == null)
                    {
                        RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", Item_ID);
                    }
                }
                return m_ItemData;
            }
        }


        public eBundleNameType PrefabBundleNameType
        {
            get
            {
                return RsUtil.GetFieldObjectPrefabBundleNameType(ItemData);
            }
        }

        public string PrefabName
        {
            get
            {
                return RsUtil.GetFieldObjectPrefabName(ItemData, CurrentFarm != null ? CurrentFarm.FarmData : null);
            }
        }

        /// <summary>
        /// Reads only the UpgradeFlags bits of FieldObjectState. The setter clears those bits, then
        /// ORs in value without masking it, so any bits in value outside UpgradeFlags are set as
        /// well; the other existing bits are kept.
        /// </summary>
        public eFieldObjectState UpgradeState
        {
            get
            {
                return FieldObjectState & eFieldObjectState.UpgradeFlags;
            }
            set
            {
                FieldObjectState = (FieldObjectState & (~eFieldObjectState.UpgradeFlags)) | value;
            }
        }


        //--------------------for Client ------------------------
        //모두 관찰자가 바꾸지 말것!
        //CDFarm.UpdateFarming 에서만 C->S 방향 변경 가능.
        [Flags]
        public enum eStatus
        {
            None = 0,
            CollectFarm_Need_PosSetting = 1,        //최초 맵에 등장시 Pos 를 세팅을 해줘야 한다. Client
            HarvestFarming_Direction = (1 << 1),    //수확진행시 다음 스탭이 어느방향인가?
        }

        /// <summary>
        /// Raised from the ClientStatus setter only when the value really changes, with the old
        /// status and then the new one.
        /// </summary>
        public delegate void _OnStatusChanged(eStatus prevStatus, eStatus currentStatus);
        public _OnStatusChanged OnStatusChanged;
        private eStatus mStatus;
        public eStatus ClientStatus
        {
            get
            {
                return mStatus;
            }
            set
            {
                // The previous value is captured before assignment so the handler can compare both
                // states.
                eStatus prevStatus = mStatus;
                if (mStatus != value)
                {
                    mStatus = value;
                    if (OnStatusChanged != null)
                    {
                        OnStatusChanged(prevStatus, mStatus);
                    }
                }
            }
        }

        /// <summary>
        /// False when the item row cannot be found.
        /// </summary>
        public bool IsMove
        {
            get
            {
                if (ItemData != null)
                {
                    return ItemData.IsMove;
                }
                return false;
            }
        }

        /// <summary>
        /// Checks run in order. Collect farms are never sellable. A farm that is Complete or in a
        /// client harvest state blocks selling, and so does an upgrade in progress or finished.
        /// Only then does the item row's IsSell decide. UpgradeReady and UpgradeMax do not block.
        /// </summary>
        public bool IsSell
        {
            get
            {
                if (FarmingKind == eFarmingKind.CollectFarming)
                {
                    return false;
                }

                DBC_ItemData data = ItemData;
                if (data != null)
                {
                    if (CurrentFarm != null)
                    {
                        if (CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete ||
                            CurrentFarm.CurrentStatus == CDFarm.eStatus.HarvestByClientStart ||
                            CurrentFarm.CurrentStatus == CDFarm.eStatus.HarvestByClientEnd)
                        {
                            return false;
                        }
                    }

                    if ((UpgradeState & (eFieldObjectState.UpgradeProgress | eFieldObjectState.UpgradeFinish)) != 0)
                    {
                        return false;
                    }

                    return data.IsSell;
                }

                return false;
            }
        }

        /// <summary>
        /// Uses the same gating as IsSell, then answers from the item row's IsStore flag.
        /// </summary>
        public bool IsKeep
        {
            get
            {
                if (FarmingKind == eFarmingKind.CollectFarming)
                {
                    return false;
                }

                DBC_ItemData data = ItemData;

                if (data != null)
                {
                    if (CurrentFarm != null)
                    {
                        if (CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete ||
                            CurrentFarm.CurrentStatus == CDFarm.eStatus.HarvestByClientStart ||
                            CurrentFarm.CurrentStatus == CDFarm.eStatus.HarvestByClientEnd)
                        {
                            return false;
                        }
                    }

                    if ((UpgradeState & (eFieldObjectState.UpgradeProgress | eFieldObjectState.UpgradeFinish)) != 0)
                    {
                        return false;
                    }
                    return data.IsStore;
                }

                return false;
            }
        }
        //-------------------------------------------------------------
        public CDFieldObject()
        {
            // Every instance gets a new local key from the generator, including the one Clone
            // creates before copying.
            FieldObject_ClientKey = RsKeyGenerator.Instance.NewKey("Local Client", "CDFieldObject.Create");
            ++Debug_Count;
        }

        ~CDFieldObject()
        {
            --Debug_Count;
        }

        /// <summary>
        /// CopyTo copies the fields first. The eater list is then replaced by the DeepCopyList
        /// result, and the farm by its own Clone. Reading CurrentFarm here can lazily create a farm
        /// on the source object.
        /// </summary>
        public virtual object Clone()
        {
            CDFieldObject tVO = new CDFieldObject();
            RsNetFunction.CopyTo(tVO, this);
            tVO.EatingUserSlotList = RsNetFunction.DeepCopyList(EatingUserSlotList);
            if (CurrentFarm != null)
            {
                tVO.CurrentFarm = CurrentFarm.Clone() as CDFarm;
            }
            return tVO;
        }

        /// <summary>
        /// The client keys link objects locally before the server assigns IDs; the unique keys are
        /// the server-side IDs.
        /// </summary>
        public long FieldObject_ClientKey;      //로컬키
        public long Parent_ClientKey;           //상위조각 클라연결키.. 먹어지는것일경우
        public long FieldObject_UniqueKey;      //고유키 ( 배치되었을때부타 서버가 주는 ID )
        public long Parent_UniqueKey;           //상위조각 서버연결키
        public long Item_UniqueKey;             //아이템 인벤연결키
        /// <summary>
        /// Reading this field directly bypasses the lazy creation done by CurrentFarm.
        /// </summary>
        public CDFarm m_CurrentFarm;

        private DBC_ItemData m_ItemData;

        public bool isFlip;
        public int baseTileCoord_X;
        public int baseTileCoord_Y;

        public DateTime UpgradeTime;            //업그레이드 종료시간         
        public eFieldObjectState FieldObjectState;

        private SafeInt m_Field_ID = new SafeInt();       //소속된필드 (DBC_FieldInfo);
        private SafeInt m_Zone_ID = new SafeInt();        //소속된존 (DBC_FieldZone)
        private SafeInt m_Item_ID = new SafeInt();        //종류할 아이템 ( 상위타입에 따라 상세하게 캐스팅 )
        private SafeInt m_LockedZone_ID = new SafeInt();  //준비 중인 지역번호
        private SafeInt m_RemainCount = new SafeInt();    //조각퍼즐 남은 수량 

        public List<CDProfileImageSlot> EatingUserSlotList = new List<CDProfileImageSlot>();        //현재 이 fieldObject(food) 를 먹고 있는 userList
        /// <summary>
        /// Starts as the local time of construction; SetByDB(RsDBFieldObject) rewrites it from the
        /// server placement time.
        /// </summary>
        public long PlacementClientTime = RsTimeSystem.UtcNow.Ticks;

        public enum eFarmingKind
        {
            None = 0,
            BaseFarming = 1,
            CollectFarming = 2,
            /// <summary>
            /// Alias of None, so both names compare equal.
            /// </summary>
            Undefined = None,
        }
        /// <summary>
        /// Keeps this object's own farm instance, whatever reference CopyTo leaves, and copies the
        /// other farm's state into it. If either side has no farm, no farm state is copied. Reading
        /// CurrentFarm on both sides first may lazily create farms.
        /// </summary>
        public void SetByOther(CDFieldObject other)
        {
            var curFarm = CurrentFarm;
            var otherFarm = other.CurrentFarm;
            RsNetFunction.CopyTo(this, other);
            CurrentFarm = curFarm;

            if(curFarm!=null && otherFarm!=null)
            {
                curFarm.SetByOther(otherFarm);
            }
        }
        /// <summary>
        /// After the field copy, an existing farm is synced from FarmInfo or cleared when FarmInfo
        /// is null. The eater list is then rebuilt and the upgrade bits recomputed.
        /// </summary>
        public void SetByDB(RsDBFieldObject dbFieldObject)
        {
            RsNetFunction.CopyTo(this, dbFieldObject);
            if (CurrentFarm != null)
            {
                if (dbFieldObject.FarmInfo != null)
                {
                    CurrentFarm.SetByDB(dbFieldObject.FarmInfo);
                }
                else
                {
                    CurrentFarm.Clear();
                }
            }


            EatingUserSlotList.Clear();
            if (dbFieldObject.EaterList != null && dbFieldObject.EaterList.Count > 0)
            {
                foreach (var eater in dbFieldObject.EaterList)
                {
                    var tSlot = new CDProfileImageSlot();
                    tSlot.PlayerID = eater.UserID;
                    tSlot.ProfileUrl = eater.ProfileUrl;
                    EatingUserSlotList.Add(tSlot);
                }
            }
            SettingFieldObjectState();

            // The offset is the object's age on the server. For example, a packet time of 12:00:00
            // and a placement of 11:50:00 give 10 minutes. With a local time of 12:00:05, the
            // local placement becomes 11:50:05, which stays correct even when the two clocks
            // differ.
            TimeSpan serverOffset = RsNetwork.PacketRecvServerTime - dbFieldObject.PlacementTime;
            PlacementClientTime = (RsTimeSystem.UtcNow - serverOffset).Ticks;
        }

        /// <summary>
        /// Copies the value object field by field. The upgrade state is set from the server first
        /// so that SettingFieldObjectState sees it, and the farm is then synced if the item has a
        /// farm type.
        /// </summary>
        public void SetByDB(UserFieldObject fieldObjectVO, bool initCollectFarmPos = false)
        {
            FieldObject_UniqueKey = fieldObjectVO.id;

            Parent_UniqueKey = fieldObjectVO.parentId;

            Item_ID = fieldObjectVO.itemId;
            Field_ID = fieldObjectVO.fieldId;
            Zone_ID = fieldObjectVO.zoneId;
            isFlip = fieldObjectVO.isFlip;
            baseTileCoord_X = fieldObjectVO.posX;
            baseTileCoord_Y = fieldObjectVO.posY;
            RemainCount = fieldObjectVO.remainedCount;
            // A nonzero state means an upgrade was started. The remaining time is the server's end
            // time minus the packet's server time, and UpgradeTime is rebuilt on the local clock.
            // For example, 100 s remaining gives local now plus 100 s and UpgradeProgress, while 0
            // or less gives UpgradeFinish.
            if (fieldObjectVO.state != 0)
            {
                TimeSpan remainTime = RsUtil.UnixTimeStampToDateTime(fieldObjectVO.upgradeTime) - RsNetwork.PacketRecvServerTime;

                if (remainTime.TotalSeconds > 0)
                {
                    UpgradeState = eFieldObjectState.UpgradeProgress;
                }
                else
                {
                    UpgradeState = eFieldObjectState.UpgradeFinish;
                }
                UpgradeTime = RsTimeSystem.UtcNow + remainTime;
            }
            else
            {
                UpgradeState = eFieldObjectState.None;
                UpgradeTime = RsTimeSystem.MinValue;
            }
            SettingFieldObjectState();

            var itemData = ItemData;
            if (itemData.FarmType != Type_FarmType.NONE && CurrentFarm != null)
            {
                CurrentFarm.SetByDB(fieldObjectVO);
            }

            // Collect-farm objects flagged here get their map position set by the client when they
            // first appear.
            if (initCollectFarmPos && itemData.FarmType == Type_FarmType.COLLECTTYPE)
            {
                ClientStatus = ClientStatus | eStatus.CollectFarm_Need_PosSetting;
            }
        }

        /// <summary>
        /// Non-upgradeable items are reset to None. For upgradeable items, having no next grade
        /// (-1) forces UpgradeMax over any other upgrade state. Otherwise the state moves from None
        /// to UpgradeReady only when the next-grade item's open condition passes, and an existing
        /// Ready state is never cleared back to None here.
        /// </summary>
        public void SettingFieldObjectState()
        {
            if (ItemData == null)
            {
                return;
            }

            if (ItemData.Upgradeable)
            {
                var rResult = RsNetGameData.Get.GetNextGradeItemID(ItemData.ItemGroupId, ItemData.Grade + 1);
                if (rResult == -1)
                {
                    UpgradeState = eFieldObjectState.UpgradeMax;
                }
                else
                {
                    bool result = false;
                    var itemData = DBC_ItemData.GetData(rResult, false);
                    if (itemData != null)
                    {
                        result = ContextUtills.IsCheckOpenCondition(itemData.OpenDataIdArray, itemData.OpenValueArray, null);
                    }

                    if (UpgradeState == eFieldObjectState.None && result == true)
                    {
                        UpgradeState = eFieldObjectState.UpgradeReady;
                    }
                }
            }
            else
            {
                UpgradeState = eFieldObjectState.None;
            }
        }

        /// <summary>
        /// The unique key is taken from the collect-farm key after the copy. The farm is loaded
        /// through CurrentFarm, which is created only if the item's FarmingKind is not None.
        /// </summary>
        public void SetByDB(RsDBCollectFarm dbCollectFarm, bool initPos)
        {
            RsNetFunction.CopyTo(this, dbCollectFarm);
            FieldObject_UniqueKey = dbCollectFarm.CollectFarm_UniqueKey;
            if (initPos)
            {
                ClientStatus = ClientStatus | eStatus.CollectFarm_Need_PosSetting;
            }
            CurrentFarm.SetByDB((RsDBFarm)dbCollectFarm);
        }

        /// <summary>
        /// Writes both client keys, creates the inner fieldObject if it is missing, then fills it.
        /// </summary>
        public void ApplyToVO(UserFieldObjectEx userFieldObjectEx)
        {
            userFieldObjectEx.clientParentKey = Parent_ClientKey;
            userFieldObjectEx.clientKey = FieldObject_ClientKey;
            if (userFieldObjectEx.fieldObject == null)
            {
                userFieldObjectEx.fieldObject = new UserFieldObject();
            }
            ApplyToVO(userFieldObjectEx.fieldObject);
        }

        /// <summary>
        /// Only identity, placement and count are written, plus farm data when a farm exists; the
        /// upgrade state and time are not.
        /// </summary>
        public void ApplyToVO(UserFieldObject userFieldObject)
        {
            userFieldObject.id = FieldObject_UniqueKey;
            userFieldObject.parentId = Parent_UniqueKey;
            userFieldObject.itemId = Item_ID;
            userFieldObject.fieldId = Field_ID;
            userFieldObject.zoneId = Zone_ID;
            userFieldObject.isFlip = isFlip;
            userFieldObject.posX = baseTileCoord_X;
            userFieldObject.posY = baseTileCoord_Y;
            userFieldObject.remainedCount = RemainCount;

            if (CurrentFarm != null)
            {
                CurrentFarm.ApplyToVO(ref userFieldObject);
            }
        }

        /// <summary>
        /// RemainCount is left as it is; only the eater list is emptied.
        /// </summary>
        public void ClearFoodInfo()
        {
            EatingUserSlotList.Clear();
        }

        /// <summary>
        /// An eater with an empty nickname is marked invalid but is still added and counted. For
        /// example, with EatableCnt 3 and a fourth eater added, RemainCount becomes max(0, 3 - 4) =
        /// 0.
        /// </summary>
        public void SetFoodInfo(UserFoodTableEx foodTable)
        {
            var slot = new CDProfileImageSlot();
            slot.PlayerID = foodTable.eaterId;
            slot.ProfileUrl = foodTable.profileUrl;

            if (string.IsNullOrEmpty(foodTable.eaterNickName))
            {
                slot.IsInvalidUser = true;
            }

            EatingUserSlotList.Add(slot);

            var itemData = ItemData;
            if (itemData != null)
            {
                RemainCount = Math.Max(0, itemData.EatableCnt - EatingUserSlotList.Count);
            }
        }

        /// <summary>
        /// Like the overload above but without the nickname check, so the slot is never marked
        /// invalid.
        /// </summary>
        public void SetFoodInfo(string eaterId, string eaterProfilUrl)
        {
            var slot = new CDProfileImageSlot();
            slot.PlayerID = eaterId;
            slot.ProfileUrl = eaterProfilUrl;
            EatingUserSlotList.Add(slot);

            var itemData = ItemData;
            if (itemData != null)
            {
                RemainCount = Math.Max(0, itemData.EatableCnt - EatingUserSlotList.Count);
            }
        }

        public TileCoord GetBaseTileCoord()
        {
            return new TileCoord(baseTileCoord_X, baseTileCoord_Y);
        }

        public void SetBaseTileCoord(TileCoord coord)
        {
            baseTileCoord_X = coord.x;
            baseTileCoord_Y = coord.y;
        }

        /// <summary>
        /// Compares only the keys, flip and base tile; differences in item, field, zone, count or
        /// upgrade state still return false.
        /// </summary>
        public bool IsModifed(CDFieldObject other)
        {
            if (FieldObject_ClientKey != other.FieldObject_ClientKey)
            {
                return true;
            }

            if (FieldObject_UniqueKey != other.FieldObject_UniqueKey)
            {
                return true;
            }

            if (Parent_ClientKey != other.Parent_ClientKey)
            {
                return true;
            }

            if (Parent_UniqueKey != other.Parent_UniqueKey)
            {
                return true;
            }

            if (isFlip != other.isFlip)
            {
                return true;
            }

            if (baseTileCoord_X != other.baseTileCoord_X)
            {
                return true;
            }

            if (baseTileCoord_Y != other.baseTileCoord_Y)
            {
                return true;
            }
            return false;
        }

       

        public void SetUpgradeEndTime(int UpgradeTimeTotalSeconds)
        {
            // The argument fills the seconds slot of TimeSpan(days, hours, minutes, seconds),
            // which normalizes larger counts; 90 gives 1 min 30 s. Only the upgrade bits of
            // FieldObjectState change.
            UpgradeTime = RsTimeSystem.UtcNow + new TimeSpan(0, 0, 0, UpgradeTimeTotalSeconds);            
            UpgradeState = eFieldObjectState.UpgradeProgress;
        }

        /// <summary>
        /// Meant to be polled: it returns true only on the call that moves UpgradeProgress to
        /// UpgradeFinish once the local end time has passed. Later calls return false because the
        /// state is no longer UpgradeProgress.
        /// </summary>
        public bool CheckFinishUpgrade()
        {
            if (UpgradeState == eFieldObjectState.UpgradeProgress)
            {
                if (UpgradeTime <= RsTimeSystem.UtcNow)
                {
                    UpgradeState = eFieldObjectState.UpgradeFinish;
                    return true;
                }
            }
            return false;
        }
    }

}//end of namespace : ZenteDex.GameContext
