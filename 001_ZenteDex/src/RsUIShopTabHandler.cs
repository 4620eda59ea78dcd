/*
 * Routes a shop tab click by type. TREE, LIVESTOCK, CRAFT and SET go to the item shop window.
 * GOLD, HEART and CASH go to the cash shop window. Any other type reaches neither window. For
 * every type, the tab is still passed to CDShop.ChangeShopCashTagTab with false.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUIShopTabHandler : MonoBehaviour
{
    public ZenteDex.GameData.Type_ShopTapType TabType;

    public void UpdateTabByType ()
    {
        if (TabType == ZenteDex.GameData.Type_ShopTapType.TREE ||
            TabType == ZenteDex.GameData.Type_ShopTapType.LIVESTOCK ||
            TabType == ZenteDex.GameData.Type_ShopTapType.CRAFT ||
            TabType == ZenteDex.GameData.Type_ShopTapType.SET)
        {
            RsUIMode.WindowShop.OnItemShopTabSlotClick( TabType );
        }
        else if (TabType == ZenteDex.GameData.Type_ShopTapType.GOLD || 
            TabType == ZenteDex.GameData.Type_ShopTapType.HEART || 
            TabType == ZenteDex.GameData.Type_ShopTapType.CASH)
        {
            RsUIMode.WindowShopCash.OnItemShopTabSlotClick(TabType);
        }
        
        // 메인방 진입시 사용자의 마지막 상점탭 설정을 유지하기 위해 서버에 정보전달
        CDShop.Get.ChangeShopCashTagTab( TabType, false );
    }
}
