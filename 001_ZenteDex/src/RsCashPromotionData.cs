/*
 * Builds one promotion entry, either from a table row looked up by id or from a server record.
 * Both paths copy the item id, image, sort order and show type into public fields.
 */
using ZenteDex.GameData;
using ZenteDex.Network;

// One cash promotion popup, from the local table (Client) or from the server list (Valrinor).
public class RsCashPromotionData
{
    public int m_id;
    public int m_itemid;
    public string m_imgUrl;
    public int m_sort;
    public eCashPromotionShowType m_type;

    public RsCashPromotionData(int promotionId)
    {
        m_id = promotionId;
        DBC_CashPromotion data = DBC_CashPromotion.GetData(promotionId);
        // When no row exists for the id, only m_id is set; the other fields keep their defaults
        // (0, null and the enum's 0).
        if (data != null)
        {
            m_itemid = data.ItemId;
            m_imgUrl = data.CashPromotionResName;
            m_sort = data.SortIndex;
            m_type = (eCashPromotionShowType)data.ShowType;
        }
    }

    public RsCashPromotionData(GmPopUpInducingPurchase data)
    {
        m_id = (int)data.id;
        m_itemid = data.productItemId;
        m_imgUrl = data.imageUrl;
        m_sort = data.orderNum;
        m_type = (eCashPromotionShowType)data.viewPoint;
    }
}
