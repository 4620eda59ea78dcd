/*
 * Shows a visited friend's market slots in one scroll view. Before the window shows, it writes a
 * visit summary log, empties the list and draws it empty, so entries from an earlier visit do not
 * appear. After the show action finishes, SetMarketFriendList fills the list from the friend's
 * data and draws it again. Sales are read as a list for the Valrinor network kind and as a
 * dictionary of market items otherwise.
 */
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsUIWindowMarketFriend : RsUIWindow
{
    public RsUILayoutScrollView MarketSellLayoutScrollView;     //!< 판매자용 스크롤뷰

    private List<RsUILayoutItem.DrawData> ProductItemDatas = new List<RsUILayoutItem.DrawData>();  //!< 판매자용 리스트

    protected override void OnShowBefore()
    {
        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.visitAction_goShopping);

        base.OnShowBefore();

        ProductItemDatas.Clear();
        UpdateLayoutScrollView();
    }
    
    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
        SetMarketFriendList();
    }
    
    public void SetMarketFriendList()
    {
        ProductItemDatas.Clear();

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            // The list is filled only when isFriendHome is set; otherwise it stays empty, and
            // missing FriendData gives null, which is skipped.
            List<UserMarketSale> sales = new List<UserMarketSale>();
            if (ObjectManager.instance.isFriendHome)
            {
                sales = RsGlobalUserMgr.Get.FriendData != null ? RsGlobalUserMgr.Get.FriendData.ValrinorFriendSales : null;
            }

            if (sales != null)
            {
                foreach (var sale in sales)
                {
                    ProductItemDatas.Add(new RsUILayoutMarketFriendSlot.MarketSlotData(sale));
                }
            }
        }
        else
        {
            Dictionary<long, CDMarketItem> myMarketItemDict = new Dictionary<long, CDMarketItem>();
            if (ObjectManager.instance.isFriendHome)
            {
                myMarketItemDict = RsGlobalUserMgr.Get.FriendData != null ? RsGlobalUserMgr.Get.FriendData.Market.GetMyMarketProducts() : null;
            }

            if (myMarketItemDict != null)
            {
                foreach (var keyValue in myMarketItemDict)
                {
                    ProductItemDatas.Add(new RsUILayoutMarketFriendSlot.MarketSlotData(keyValue.Value));
                }
            }
        }

        // Free slots are added after the sales as None entries; for example 2 sales and 3 free
        // slots make 5 entries. Valrinor reads the free-slot count from FriendData itself, other
        // kinds from FriendData.Market, and missing friend data gives 0.
        int remainSlotCount = 0;
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            remainSlotCount = RsGlobalUserMgr.Get.FriendData != null ? RsGlobalUserMgr.Get.FriendData.GetEmptyMyMarketSlot() : 0;
        }
        else
        {
            remainSlotCount = RsGlobalUserMgr.Get.FriendData != null ? RsGlobalUserMgr.Get.FriendData.Market.GetEmptyMyMarketSlot() : 0;
        }


        if (remainSlotCount > 0)
        {
            for (int i = 0; i < remainSlotCount; i++)
            {
                ProductItemDatas.Add(new RsUILayoutMarketFriendSlot.MarketSlotData(eMarketSlotState.None));
            }
        }

        UpdateLayoutScrollView();
    }

    /// <summary>판매자에 관한 스크롤뷰를 업데이트 한다.</summary>
    public void UpdateLayoutScrollView()
    {
        if (MarketSellLayoutScrollView != null)
            MarketSellLayoutScrollView.AutoSettingLayout(false, ProductItemDatas.Count, ProductItemDatas);
    }

}
