using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// 상점 탭 버튼 하나: 연결된 상점 탭에 새 상품이 있으면 New 표시를 켠다.
/// </summary>
public class RsUIShopTabSlot : MonoBehaviour
{
    public GameObject m_NewTagObject;

    public void SetShopTabSlot(DBC_ShopInfo shopInfo)
    {
        bool isNew = (shopInfo != null) && RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab(shopInfo.TabID);
        RsUtil.SetActive(m_NewTagObject, isNew);
    }
}
