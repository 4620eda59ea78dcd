using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

/// <summary>
/// Shop placement mode: a goods item is added to the current field as a preview object before
/// purchase, then either bought in place or removed on cancel.
/// </summary>
public class RsUIWindowShopEditCircle : RsUIWindow
{	
	public RsUIButton FlipButton;
	public RsUIButton InfoButton;
	public RsUIButton ConfirmButton;
	public RsUIButton CancelButton;
	
	private bool isShow = false;
	
	[HideInInspector]
	public	bool	IsShopEdit = false;

	private RsPlacementObject	attachObject;
    // 상점에서 클릭한 ItemData
	private DBC_ShopGoods ShopGoodsData;
	private Goods_BuyPlaceType	BuyPlaceType;

    //CircleUI setup
	public	void	ShowCircleUI(DBC_ShopGoods ShopGoodsData, Goods_BuyPlaceType BuyPlaceType, bool isFirstSetting = true)
	{
		if (ShopGoodsData == null)
		{
			RsDebug.LogError ("RsUIWindowShopEditCircle.ShowCircleUI() DBC_ShopGoods is Null!");
			return;
		}

		this.BuyPlaceType = BuyPlaceType;
		this.ShopGoodsData = ShopGoodsData;

		TileCoord attachCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos( CameraCtrl.instance.m_tk2dCamera.transform.position, true );
		// UserBaseData 에 add 
		CDFieldObject contextData = RsGlobalUserMgr.Get.MyData.Home.CurrentField.AddFieldObject(ShopGoodsData.ItemId, 0, false, attachCoord.x, attachCoord.y);
		// When AddFieldObject returns null, attachObject keeps whatever it held from an earlier
		// call, so EditModeOn below may act on a stale object.
		if ( contextData != null )
		{
			// add rsPlacementObjec to List
			ObjectManager.instance.AddFurniture( contextData, true, true );
			// get attachObject with UniqueKey
			attachObject = ObjectManager.instance.GetFurnitureByClientKey( contextData.FieldObject_ClientKey , true);
			// attachObject MyCoord setting.
			attachCoord = RsUtil.FindObjectPlacementTileCoord( RsGlobalUserMgr.Get.MyData.Home.CurrentField, attachObject, isFirstSetting);
			attachObject.MyCoord = attachCoord;
			attachObject.transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord (attachCoord, eRsFieldZValue.Object);
		}

		isShow = true;
		IsShopEdit = true;

		// set edit mode
		if ( attachObject != null )
			attachObject.EditModeOn();

		// 튜토리얼 시에는 누를 수 없도록 버튼을 비활성화 시킵니다.
		if (Constants.IsStartTutorial)
		{
			FlipButton.isEnabled = false;
			InfoButton.isEnabled = false;
			ConfirmButton.isEnabled = false;
			CancelButton.isEnabled = false;
		}
		else
		{

			// wall 일 경우에는 flip 할 수 없음
			if (ObjectManager.instance.attachObject != null) {
				if (ObjectManager.instance.attachObject.ObjectKind == eRsFieldObjectKind.Furniture_Wall) {
					FlipButton.isEnabled = false;
				} else {
					FlipButton.isEnabled = true;
				}
			}
		}

		//임시로 구현함. Upate문이 돌지 않는 UI중일경우에만 검사함.
		RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;

		if ( RsFriendAvatarManager.GET != null )	// 혹시 모를 NULL 체크
			RsFriendAvatarManager.GET.SetActiveAll(false);

		RsUIMode.WindowShopEditBottom.SetShopEditBottom(ShopGoodsData);
		RsUIMode.Begin( eRsUIMode.Shop_Edit, RsUIMode.eOption.useWindowTask );
	}

	//Attach ItemObject를 삭제함.
	public void DeleteCurrentAttachObject()
	{
		if ( attachObject != null )
		{
			RsGlobalUserMgr.Get.MyData.Home.CurrentField.RemoveFieldObject(attachObject.contextData);
		}
	}
	//CircleUI Hide
	public	void	HideCircleUI()
	{
		// Edit state is cancelled and completed before the context data is removed, so the object
		// is no longer in edit mode when its field entry disappears.
		ObjectManager.instance.EditCancel();
		ObjectManager.instance.AllEditComplete();
		isShow = false;
		IsShopEdit = false;
		DeleteCurrentAttachObject();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		//임시로 구현함. Upate문이 돌지 않는 UI중일경우에만 평가
		RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;

		if ( RsFriendAvatarManager.GET != null )    // 혹시 모를 NULL 체크
			RsFriendAvatarManager.GET.SetActiveAll(true);
	}
	
	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		
		// setting indicater position
		// 보여지는 경우에만 업데이트. Edit이 아닐경우에는 update 되지 않도록...
		if ( isShow && ObjectManager.instance.isEditMode )
		{
            ObjectManager.instance.MoveCircleUI(gameObject);
		}
	}
	
	//item info button
	public	void	OnButton_ShowItemInfo()
	{
		if ( attachObject != null )
		{
			RsUIMode.WindowItemInfo.ShowItemInfo ( attachObject.contextData, true );
		}
	}
	
	//cancel button
	public	void	OnButton_Cancel()
	{
		// CircleUI Hide
		HideCircleUI();
		// HideCircleUI only removes the field entry; the placed furniture object itself is removed
		// here, which is why this runs after the hide.
		if ( attachObject != null ) //CircleUI 에서 Cancel을 눌렀을때 생성된 오브젝트를 삭제함
		{
			ObjectManager.instance.RemoveFurniture( attachObject.contextData, true );
		}
        RsUIMode.WindowShop.IsUpdateTab = false;
		RsUIMode.End( eRsUIMode.Shop_Edit, RsUIMode.eOption.useWindowTask );
        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsUIWindowShopEditCircle.OnButton_Cancel");
	}

	//flip button
	public	void	OnButton_Flip()
	{
		ObjectManager.instance.FlipAttatchObject();
	}

	//Buy Button
	// EditCircle의 Buy는 BuyPlaceType에 따라서 구매위치가 다름.
	public	void	OnButton_Purchase()
	{
		if ( attachObject != null && attachObject.contextData != null )
		{
            // 나누어 떨어지지 않는경우 상점을 갱신함.(클라이언트와 서버코스트간 이상이 생겼을시 갱신됨)
            if (!RsUtil.CheckShopItemPrice(ShopGoodsData))
            {
                return;
            }

			// The edit position is saved first so MyCoord and IsFlip read below reflect the final
			// placement.
			ObjectManager.instance.SaveEditPosition(false);
			int		ShopID		= ShopGoodsData.ShopID;
			int		PosX		= attachObject.MyCoord.x;
			int		PosZ		= attachObject.MyCoord.y;
			bool	Flip		= attachObject.IsFlip;

			//배치되어 있는 Furniture의 UniqueKey
			//이는 버너, 오븐등 상위 Furniture에 배치 되었을 경우만 유효하여야 함.
			//상위 Furniture가 없을 경우는 서버에서 확인 함
			long	FurniturePutOnUnique	= 0;
			RsPlacementObject	rsFurniture		= attachObject.PutonParent as RsPlacementObject;

			if ( rsFurniture != null )
			{
				FurniturePutOnUnique	= rsFurniture.contextData.FieldObject_UniqueKey;		//업버너 등에 올림
			}

			if (Constants.IsStartTutorial)
			{
				// 튜토리얼 3 : 사용자가 반드시 밭을 3개 사도록 함.
				if (attachObject.dbcItemData.ItemId == Constants.Farm_Id)
				{
					// Farm purchases are counted before the request is sent, so the tutorial count
					// rises even if the server rejects the buy.
					RsTutorialManager.GET.BuyFarmCount++;
					RsTutorialManager.GET.Field_FarmCoords.Add(attachObject.MyCoord);
				}
			}

			RsTask.Get.Request( RsRequest._Item_Buying_Edit(	
			                                                	BuyPlaceType,
			                                                	ShopID,
			                                                	attachObject.contextData.Item_ID,
			                                                	FurniturePutOnUnique,					//업버너 등에 올림
			                                                	PosX, PosZ,				//배치되는 TileCoord
			                                                	Flip
			                                                ) );
		}
	}
}
