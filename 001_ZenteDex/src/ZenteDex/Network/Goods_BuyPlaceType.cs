using UnityEngine;

namespace ZenteDex.Network
{
    // 판매 위치 Type.
    public enum Goods_BuyPlaceType
    {
        /// <summary>
        /// Unlike the GameData enums, there is no Max member here. The values run from 0 to 4.
        /// </summary>
        NormalShop_Edit,                    // 편집모드상점                       
        NormalShop_Inven,                   // 인벤토리상점 
        NpcShop_Edit,                       // 이벤트상점
        NpcShop_Inven,                      // 이벤트상점
        CashShop,                           // 유료상점
    }
}
