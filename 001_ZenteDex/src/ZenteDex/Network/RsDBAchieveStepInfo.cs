/*
 * Tracks one achievement's progress against its table row. The row is loaded lazily by id and
 * cached. The constructor seeds step types that depend on the user's state. UpdateStepInfo then
 * applies each event, either adding to a counter or recomputing an absolute value from the user,
 * and sets IsComplete when the target is met. The return value tells callers whether to report the
 * step as changed.
 */
using System;
using ZenteDex.GameData;
namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBAchieveStepInfo : RsDBVersion, ICloneable
    {
        public object Clone()
        {
            // The clone keeps the same cached table row reference as the original.
            RsDBAchieveStepInfo clone = (RsDBAchieveStepInfo)MemberwiseClone();
            return clone;
        }

        public int AchieveId;
        public int ProgressValue;

        public bool IsComplete;

        protected DBC_AchieveInfoTable mDbcAchieveData;

        /// <summary>
        /// Reloads only when the cache is empty or was built for a different AchieveId, so a
        /// changed AchieveId is picked up on the next read.
        /// </summary>
        public DBC_AchieveInfoTable dbcAchieveData
        {
            get
            {
                if( mDbcAchieveData == null || mDbcAchieveData.AchieveId != AchieveId )
                    mDbcAchieveData = DBC_AchieveInfoTable.GetData( AchieveId, true );

                return mDbcAchieveData;
            }
        }

        public RsDBAchieveStepInfo()
        {
        }

        public RsDBAchieveStepInfo( int id, RsDBUser dbUser )
        {
            AchieveId = id;
            ProgressValue = 0;
            IsComplete = false;

            // These step types reflect the user's current state, so they are evaluated once at
            // creation with key 0 and value 0, and key 0 skips the key filter. FINISH_QUEST is
            // therefore complete as soon as it is created, and EXPAND_ZONE is complete if the zone
            // is already open.
            switch( dbcAchieveData.StepType )
            {
                case Ref_StepType.LEVELUP:
                case Ref_StepType.DECOPOINT:
                case Ref_StepType.EXPAND_ZONE:
                case Ref_StepType.EXPAND_INVENTORY:
                case Ref_StepType.EXPAND_DRESSROOM:

                case Ref_StepType.PUT_ITEM:
                case Ref_StepType.HAVE_ITEM:

                case Ref_StepType.FINISH_QUEST:

                    UpdateStepInfo( 0, 0, dbUser);

                    break;
            }
        }


        /// <summary>
        /// Applies one event and returns true when progress changed or the step is complete. Key
        /// filter (UPGRADE_ITEM matches by item group instead): Value1 0 accepts any key, and key 0
        /// skips the check. For example, with Value1 5,
        /// key 7 returns false, while key 5 or 0 passes.
        /// </summary>
        public bool UpdateStepInfo(int key, int Value, RsDBUser dbUser)
        {
            if( dbcAchieveData.Value1 != 0 && key != 0 && dbcAchieveData.StepType != Ref_StepType.UPGRADE_ITEM )
            {
                if(dbcAchieveData.Value1 != key)
                {
                    return false;
                }
            }

            // Kept to detect whether this event moved the progress.
            int oldValue = ProgressValue;
            // The target defaults to Value2; the two expand cases replace it with the MaxCnt of
            // the expand row keyed by Value1.
            int completeValue = dbcAchieveData.Value2;
            switch (dbcAchieveData.StepType)
            {
                case Ref_StepType.BUY_NPC_ITEM:     // 개수 Value2=구매 개수
                case Ref_StepType.CHANGE_CHAR:
                case Ref_StepType.REQUEST_FINISH:
                case Ref_StepType.REQUEST_FINISH_FRIEND:
                case Ref_StepType.REQUEST_ASK:
                    // These count events, so each accepted call adds one whatever Value is.
                    ProgressValue++;
                    break;
                case Ref_StepType.MOVE_ITEM:
                case Ref_StepType.STORE_ITEM:
                case Ref_StepType.GET_ITEM_FROM_FARMING:
                case Ref_StepType.GET_ITEM_FROM_CRAFTING:
                case Ref_StepType.SELL_ITEM:
                case Ref_StepType.USE_ITEM:
                case Ref_StepType.WARE_ITEM:
                case Ref_StepType.BUY_ITEM:     // 개수 Value2=구매 개수
                case Ref_StepType.REQUEST_FINISH_NPC:
                case Ref_StepType.REQUEST_ASK_ITEM:
                case Ref_StepType.GET_ITEM_FROM_LIST:
                case Ref_StepType.START_FARMING:
                case Ref_StepType.CRAFTING_COUNT:
                case Ref_StepType.UPGRADE_COUNT:
                    ProgressValue += Value;
                    break;
                case Ref_StepType.PUT_ITEM:
                    // Recomputed from the user's data, so progress can go down as well as up.
                    ProgressValue = dbUser.Home.GetFieldItemCount(dbcAchieveData.Value1);
                    break;
                case Ref_StepType.HAVE_ITEM:

                    ProgressValue = dbUser.Inventory.GetItemCount(dbcAchieveData.Value1, dbUser);


                    break;
                case Ref_StepType.EXPAND_ZONE:
                    IsComplete = dbUser.Home.IsCheckZoneOpen(dbcAchieveData.Value1);
                    break;
                case Ref_StepType.FINISH_QUEST:
                    IsComplete = true;
                    break;
                case Ref_StepType.LEVELUP:
                    ProgressValue = dbUser.LevelInfo.UserLevel;
                    break;
                case Ref_StepType.DECOPOINT:
                    ProgressValue = dbUser.Profile.DecoPoint;
                    break;
                case Ref_StepType.EXPAND_INVENTORY:
                    ProgressValue = dbUser.Inventory.InventorySlotCount;
                    completeValue = DBC_InventoryExpandData.GetData(dbcAchieveData.Value1, true).MaxCnt;
                    break;
                case Ref_StepType.EXPAND_DRESSROOM:
                    ProgressValue = dbUser.Inventory.DressRoomSlotCount;
                    completeValue = DBC_DressroomExpandData.GetData(dbcAchieveData.Value1, true).MaxCnt;
                    break;
                case Ref_StepType.UPGRADE_ITEM: //keyValue에 ItemID넣을것 
                    {
                        // Matches when the item named by Value1 and the item in key share a group.
                        // It then counts items of that group and grade placed in the home field
                        // plus those held in inventory, and the step is complete when any exist.
                        if (DBC_ItemData.GetData(dbcAchieveData.Value1, true).ItemGroupId == DBC_ItemData.GetData(key, true).ItemGroupId)
                        {
                            DBC_ItemData item = DBC_ItemData.GetData(dbcAchieveData.Value1, true);

                            int Count = 0;

                            System.Collections.Generic.List<int> ItemIdList = new System.Collections.Generic.List<int>();
                            ItemIdList = dbUser.Inventory.GetGroupItemID(item.ItemGroupId, item.Grade);
                            for (int i = 0; i < ItemIdList.Count; i++)
                            {
                                Count += dbUser.Home.GetFieldItemCount(ItemIdList[i]);
                                Count += dbUser.Inventory.GetItemCount(ItemIdList[i], dbUser);
                            }


                            IsComplete = Count > 0;

                        }
                    }

                    break;
                case Ref_StepType.FARMINGTYPE_COUNT:
                case Ref_StepType.CRAFTINGTYPE_COUNT:
                    // This check applies even when key is 0, so with Value1 3 a key-0 call adds
                    // nothing.
                    if (key == dbcAchieveData.Value1)
                    {
                        ProgressValue += Value;
                    }
                    break;
                default:
                    break;

            }

            // Once complete, every call reports true, even without new progress.
            if(IsComplete)
            {
                return true;
            }


            // Any change, including a drop, returns true. For example, with Value2 10, progress 8
            // and Value 3, progress becomes 11, which is at least 10, so the step completes.
            if ( oldValue != ProgressValue)
            {
                if(ProgressValue >= completeValue)
                {
                    IsComplete = true;
                }
                return true;
            }

            return false;
        }
    }
}
