/*
 * Stores one object placed on a user's field: its keys and ids held in Safe wrappers behind plain
 * properties, its tile position and flip, upgrade timing and state flags, and its farming and
 * eater state. The ItemData property turns Item_ID into the item table row, and every farming
 * method starts there to confirm the object is a PLACEITEM of PRODUCETYPE. InitFarming prepares
 * FarmInfo when the object is placed. DoFarmingSelect starts a chosen crop on ONETOMULTITYPE
 * spots. DoHarvest and DoFarmingComplete first refresh farm timing through UpdateUserInfo, then
 * hand off to RsDBFarm.
 */
using System.Collections.Generic;
using System;
using ZenteDex.GameData;

namespace ZenteDex.Network {
    [Version(1)]
    public class RsDBFieldObject : RsDBVersion, ICloneable {

        /// <summary>
        /// These values are read and written only through the matching properties below, which call
        /// Get and Set on the wrapper.
        /// </summary>
        SafeInt64 m_FieldObject_UniqueKey = new SafeInt64();
        SafeInt m_Item_ID = new SafeInt();
        SafeInt m_Field_ID = new SafeInt();
        SafeInt m_Zone_ID = new SafeInt();
        SafeInt64 m_Parent_UniqueKey = new SafeInt64();

        public bool isFlip = false;
        public int baseTileCoord_X = 0;
        public int baseTileCoord_Y = 0;

        public DateTime UpgradeTime = DateTime.MinValue;
        /// <summary>
        /// Set to the UTC time at which the object is constructed.
        /// </summary>
        public DateTime PlacementTime = RsTimeSystem.UtcNow;
        /// <summary>
        /// Treated as a set of bit flags; SetUpgradeEndTime ORs UpgradeProgress in and leaves other
        /// bits as they were.
        /// </summary>
        public eFieldObjectState FieldObjectState; 
		public RsDBFarm FarmInfo = null;
		SafeInt m_RemainCount = new SafeInt();
		public List<RsDBEater> EaterList = new List<RsDBEater>();
	
		public long FieldObject_UniqueKey {
			get { return m_FieldObject_UniqueKey.Get(); }
			set { m_FieldObject_UniqueKey.Set(value); }
		}
		public int Item_ID {
			get { return m_Item_ID.Get(); }
			set { m_Item_ID.Set(value); }
		}
		public int Field_ID {
			get { return m_Field_ID.Get(); }
			set { m_Field_ID.Set(value); }
		}
		public int Zone_ID {
			get { return m_Zone_ID.Get(); }
			set { m_Zone_ID.Set(value); }
		}
		public long Parent_UniqueKey {
			get { return m_Parent_UniqueKey.Get(); }
			set { m_Parent_UniqueKey.Set(value); }
		}
		public int RemainCount {
			get { return m_RemainCount.Get(); }
			set { m_RemainCount.Set(value); }
		}

        protected DBC_ItemData mItemData = null;

        public DBC_ItemData ItemData {
            get {
                //	유저의 필드에 설치되어있는 필드아이템은 설치시점을 기반으로 아이템 데이타를 캐싱해 놓는 식으로 로직을 짰음.
                //	근데 로컬 테스트 코드의 경우엔 데이타를 날리고 설치되는 식으로 동작하기 때문에 Item_ID => DBC_XXX 이런식으로 객체를 생성해줘야 하는 부분.
				if (mItemData == null || mItemData.ItemId != Item_ID) {
					// The cached row is reused only while its ItemId still equals Item_ID. After
					// Item_ID changes from 100 to 200, the next read fetches row 200. An Item_ID
					// of zero or below gives null, so callers must check for null.
					if (Item_ID > 0) {
						mItemData = DBC_ItemData.GetData (Item_ID, true);
					} else {
						mItemData = null;
					}
				}
				return mItemData;
            }
        }

        public object Clone() {
            // MemberwiseClone copies each field as it stands, so reference fields still point at
            // the same objects. FarmInfo and EaterList are then replaced with copies so the
            // clone's farming and eater state can change on its own.
            RsDBFieldObject cloneObj = (RsDBFieldObject)this.MemberwiseClone();
			if (this.FarmInfo != null) {
				cloneObj.FarmInfo = (RsDBFarm)FarmInfo.Clone();
			} else {
				cloneObj.FarmInfo = null;
			}
            cloneObj.EaterList = RsNetFunction.DeepCopyList<RsDBEater>(EaterList);
            return cloneObj;
        }
    
        public void SetUpgradeEndTime(int UpgradeTimeTotalSeconds) {
            // Counts from the current UTC time. For example, 3600 sets UpgradeTime to one hour
            // from now.
            UpgradeTime = RsTimeSystem.UtcNow + new TimeSpan(0, 0, 0, UpgradeTimeTotalSeconds);
            FieldObjectState |= eFieldObjectState.UpgradeProgress;
        }

		/// <summary>
		/// Always clears FarmInfo first. Only produce-type placed items get a new RsDBFarm. For
		/// ONETOMULTITYPE items it stays uninitialized until DoFarmingSelect picks a crop.
		/// </summary>
		public void InitFarming(RsDBUser dbUser){
			FarmInfo = null;

			DBC_ItemData item = ItemData;
			if (item != null && item.ItemType == Ref_ItemType.PLACEITEM && item.PlaceType == Type_ItemPlaceType.PRODUCETYPE) {
				FarmInfo = new RsDBFarm();

				//	농사가 1회 한정이라면
				if(item.FarmType != ZenteDex.GameData.Type_FarmType.ONETOMULTITYPE){
					// Only the first farm row for the item is used, and only when its FarmType
					// matches the item's; otherwise FarmInfo stays uninitialized.
					List<DBC_FarmData> farmDatas = RsNetGameData.Get.GetFarmDatasByItemID(item.ItemId);

					if(farmDatas.Count > 0){
						if(item.FarmType == farmDatas[0].FarmType){
							FarmInfo.InitFarming(farmDatas[0], 0, dbUser);
						}
					}
				}
			}
		}

		/// <summary>
		/// updateKind is a bit mask, so both parts can run in one call. Only the farm refresh
		/// affects the return value. With the DecoPoint bit, a 2x3 basic item adds its DecoPoint
		/// and 6 used tiles to the profile totals. COLLECTTYPE produce items add nothing.
		/// </summary>
		public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser){
			bool IsUpdate = false;
			
			//	파밍 시간 갱신
			if((updateKind & eRsDBUpdate.FarmingTime) == eRsDBUpdate.FarmingTime)
			if(FarmInfo != null){
				if(FarmInfo.UpdateUserInfo(updateKind, dbUser))
					IsUpdate = true;
			}

			//	데코포인트
			if((updateKind & eRsDBUpdate.DecoPoint) == eRsDBUpdate.DecoPoint){
				DBC_ItemData item = ItemData;
				if(item != null) {
					if(item.PlaceType == Type_ItemPlaceType.BASICTYPE || (item.PlaceType == Type_ItemPlaceType.PRODUCETYPE && item.FarmType != Type_FarmType.COLLECTTYPE)){
						dbUser.Profile.AddCalculateDecoPoint(item.DecoPoint);
						dbUser.Profile.AddCalculateUseTileCount(item.PlaceWidth * item.PlaceHeight);
					}
				}
			}

			return IsUpdate;
		}

		/// <summary>
		/// Refreshes farm timing first so the reward check sees current progress. After a
		/// successful reward, the FarmType decides what follows: ONETOONETYPE restarts from the
		/// first farm row, ONETOMULTITYPE and COLLECTTYPE drop FarmInfo, and CONSUMETYPE uses up
		/// one of RemainCount.
		/// </summary>
		public RsDBFarm.eFarmResult DoHarvest(string userid, ref RsDBUser dbUser, Res_Base sendData){
			UpdateUserInfo(eRsDBUpdate.FarmingTime, dbUser);

			DBC_ItemData item = ItemData;
			if(item != null && item.ItemType == Ref_ItemType.PLACEITEM && item.PlaceType == Type_ItemPlaceType.PRODUCETYPE){
				if(FarmInfo == null){
					return RsDBFarm.eFarmResult.NotFarmingObject;
				}

				RsDBFarm.eFarmResult harvestResult = FarmInfo.DoHarvestReward(userid, ref dbUser, sendData);
				if(harvestResult != RsDBFarm.eFarmResult.Success) return harvestResult;

				//	다시 농사를 시작할 수 있다면
				if (item.FarmType == Type_FarmType.ONETOONETYPE) {
					List<DBC_FarmData> farmDatas = RsNetGameData.Get.GetFarmDatasByItemID (item.ItemId);
					
					if (farmDatas.Count > 0) {
						if (item.FarmType == farmDatas [0].FarmType) {
							FarmInfo.InitFarming (farmDatas [0], 0, dbUser);
						}
					}
					// Success is returned whether or not a matching farm row was found to restart
					// farming.
					return RsDBFarm.eFarmResult.Success;
				} 
				//	애완동물 저수건 등등
				else if(item.FarmType == Type_FarmType.ONETOMULTITYPE){
					FarmInfo = null;
					return RsDBFarm.eFarmResult.Success;
				}
				//	농사기 등등
				else if(item.FarmType == Type_FarmType.CONSUMETYPE){
					// With RemainCount 1 the farm is removed; with 3 it drops to 2 and restarts
					// using the same FarmData.
					RemainCount--;
					
					if (RemainCount <= 0) {
						FarmInfo = null;
					} else {
						FarmInfo.InitFarming (FarmInfo.FarmData, 0, dbUser);
					}
					return RsDBFarm.eFarmResult.Success;
				}
				else if(item.FarmType == Type_FarmType.COLLECTTYPE){
					FarmInfo = null;
					return RsDBFarm.eFarmResult.Success;
				}

				// Farm types not listed above reach this return after the reward step has already
				// run.
				return RsDBFarm.eFarmResult.NotFarmingObject;
			}

			return RsDBFarm.eFarmResult.NotFarmingObject;
		}

	

		/// <summary>
		/// Works only for ONETOMULTITYPE spots. The open condition is checked before PaymentPrice,
		/// so a locked crop costs nothing. elapsedSeconds is passed on to RsDBFarm.InitFarming.
		/// </summary>
		public RES_FARMING_SELECT.eResult DoFarmingSelect(int FarmID, double elapsedSeconds, ref RsDBUser dbUser)
		{
			//	일단 필드에 놓여진 아이템인가?
			DBC_ItemData item = ItemData;
			if (item != null) {
				//	필드아이템이고
				if (item.ItemType == Ref_ItemType.PLACEITEM && item.PlaceType == Type_ItemPlaceType.PRODUCETYPE) {
					//	파밍 종류에 따른 분기 처리
					if (item.FarmType == Type_FarmType.ONETOMULTITYPE) {
						//	ItemID로 해당 스팟이 가진 파밍 리스트를 가져온다.
						List<DBC_FarmData> farmTable = RsNetGameData.Get.GetFarmDatasByItemID (item.ItemId);
						// Find gives null when no farm row for this item has the requested FarmId.
						DBC_FarmData farm = farmTable.Find ((d) => {
							return d.FarmId == FarmID;
						});
						if (farm == null) {
							return RES_FARMING_SELECT.eResult.MissmathFarmingObject;
						}

						if (!RsNetFunction.IsCheckOpenCondition (dbUser, farm.OpenDataIdArray, farm.OpenValueArray)) {
							return RES_FARMING_SELECT.eResult.OpenConditionFailed;
						}

						//	비용을 차감하고
						if (dbUser.Profile.PaymentPrice (farm.BuyPriceType, farm.BuyPriceValue)) {
							//	농장 유저 인포를 할당하고
							if (FarmInfo == null) {
								// FarmInfo is null after a ONETOMULTITYPE harvest, so a new one is
								// made here; an existing one is reinitialized in place.
								FarmInfo = new RsDBFarm ();
							}
							//	인포를 초기화 시킨다.
							FarmInfo.InitFarming (farm, elapsedSeconds, dbUser);
							return RES_FARMING_SELECT.eResult.Success;
						} else {
							return RES_FARMING_SELECT.eResult.NotEnoughPrice;
						}
					} else {
						//	다중 작물이 체킹이 안되는 경우
                        return RES_FARMING_SELECT.eResult.NotFarmingSelect;
					}
				} else {
					return RES_FARMING_SELECT.eResult.NotFarmingObject;
				}
			}
			return RES_FARMING_SELECT.eResult.NotFarmingObject;
		}

		public RsDBFarm.eFarmResult DoFarmingComplete(string userid, Ref_PriceType passPriceType, int passPriceValue, RsDBUser dbUser)
		{
			UpdateUserInfo(eRsDBUpdate.FarmingTime, dbUser);

			//	일단 필드에 놓여진 아이템인가?
			DBC_ItemData item = ItemData;
			if (item != null) {
				//	필드아이템이고
				if(item.ItemType == Ref_ItemType.PLACEITEM && item.PlaceType == Type_ItemPlaceType.PRODUCETYPE){
					//	파밍 정보가 없을 경우
					if(FarmInfo == null){
						return RsDBFarm.eFarmResult.NotFarmingObject;
					}

					// The pass price is handled inside RsDBFarm, which receives the user's Profile
					// by reference.
					RsDBFarm.eFarmResult eResult = FarmInfo.DoFarmingComplete(userid, passPriceType, passPriceValue, ref dbUser.Profile);
					return eResult;
				}
				
			}

			return RsDBFarm.eFarmResult.NotFarmingObject;
		}
	}
}
