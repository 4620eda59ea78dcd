/*
 * Bottom panel bound to CDShopEditBottom that describes one shop goods entry. SetShopEditBottom
 * fills the slot info, shows a count label for limited items, and shows a deco point label when
 * the item has a non-zero value. It then realigns the group.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDShopEditBottom))]
public class RsUIWindowShopEditBottom : RsUIWindow
{
	public RsUIShopSlotInfo m_ShopSlotInfo;

	public RsUIChildWidgetAlign m_GroupAlign;

	public UIWidget m_CountWidget;

	public UILabel m_CountLabel;

	public UIWidget m_DecoPointWidget;

	public UILabel m_DecoPointLabel;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	public void SetShopEditBottom(DBC_ShopGoods ShopGoodsData)
	{
		if (ShopGoodsData == null)
		{
			RsDebug.LogError("RsUIWindowShopEditBottom.SetShopEditBottom() DBC_ShopGoods is Null!", new object[0]);
			return;
		}
		if (this.m_ShopSlotInfo != null)
		{
			this.m_ShopSlotInfo.SetShopSlot(ShopGoodsData);
		}
		DBC_ItemData data = DBC_ItemData.GetData(ShopGoodsData.ItemId, true);
		// A missing item row returns after the slot info is filled but before the count and deco
		// widgets change, so those widgets keep the previous item's state.
		if (data == null)
		{
			RsDebug.LogError("RsUIWindowShopEditBottom.SetShopEditBottom() DBC_ItemData.GetData({0}) is Null!", new object[]
			{
				ShopGoodsData.ItemId
			});
			return;
		}
		if (data.IsLimit)
		{
			string itemCountText = RsGlobalUserMgr.Get.MyData.GetItemCountText(data, -1);
			RsUtil.SetLabelText(this.m_CountLabel, itemCountText);
			RsUtil.SetActive(this.m_CountWidget, true);
		}
		else
		{
			RsUtil.SetActive(this.m_CountWidget, false);
		}
		if (data.DecoPoint != 0)
		{
			RsUtil.SetLabelText(this.m_DecoPointLabel, data.DecoPoint.ToString());
			RsUtil.SetActive(this.m_DecoPointWidget, true);
		}
		else
		{
			RsUtil.SetActive(this.m_DecoPointWidget, false);
		}
		if (this.m_GroupAlign != null)
		{
			// Runs last, after the count and deco widgets have been shown or hidden.
			this.m_GroupAlign.ReAlign();
		}
	}
}
