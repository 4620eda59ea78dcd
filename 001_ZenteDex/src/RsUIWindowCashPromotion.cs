/*
 * Shows a cash promotion window: it loads the promotion image from a cache or over the web, shows
 * the product price, and opens the window only if the image is available. The buy button tags the
 * purchase with the promotion id and closes the window on success. Closing a level-up promotion
 * asks for confirmation first.
 */
using UnityEngine;
using System.Collections;
using ZenteDex.GameData;

public class RsUIWindowCashPromotion : RsUIWindow
{
    public UITexture m_Texture;                             // CashPromotion 이미지
    public bool      m_TextureMakePixelPerfect;             // 이미지용 텍스쳐 Makepixelperfect 적용할 것인지?
    public UILabel   m_LabelPrice = null;
    public UISprite  m_SpritePrice = null;

    private RsCashPromotionData m_data;

    /// <summary>
    /// Coroutine. With null data, or when the download fails, the window is never shown.
    /// </summary>
    public IEnumerator ShowCashPromotion(RsCashPromotionData data)
    {
        this.m_data = data;
        if (this.m_data == null)
        {
            yield break;
        }

        string Url = data.m_imgUrl;
        // A URL that does not start with "http" is taken as relative and prefixed with the
        // RsAWSMgr domain.
        if (Url.Substring(0, 4) != "http")
        {
            Url = string.Format("{0}{1}", RsAWSMgr.Get.Domain, data.m_imgUrl);
        }

        Texture2D tex = RsUrlImageLoadManager.Get.GetCashingImage(Url);

        if(null == tex)
        {
            // The named wait window covers only the download, and is turned off whether the
            // download succeeds or fails.
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_CashPromotionTextureDownload", true);
            WWW www = new WWW(Url);
            yield return www;
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_CashPromotionTextureDownload", false);
            if (www.error == null)
            {
                tex = www.texture;
                // Successful downloads are cached under the full URL, so later shows skip the
                // download.
                RsUrlImageLoadManager.Get.AddCashingImage(Url, www.texture);
            }
            else
            {
                yield break;
            }
        }

        if(null != tex)
        {
            m_Texture.mainTexture = tex as Texture;
            if (m_TextureMakePixelPerfect)
            {
                m_Texture.MakePixelPerfect();
            }

            // The price uses the "n0" format: group separators and no decimals. In the invariant
            // culture, 12000 becomes "12,000".
            RsUtil.SetLabelText(m_LabelPrice, RsBillingMgr.Get.GetProductPrice(m_data.m_itemid).ToString("n0"));

            RsUIWindow.ShowWindow(this);
        }
        
        yield return new WaitForEndOfFrame();
    }

    public void OnClick_Buy()
    {
        // The promotion id is set before the purchase starts.
        RsBillingMgr.Get.SetPromotion(true, m_data.m_id);
        RsBillingMgr.Get.PurchaseProduct(m_data.m_itemid, OnPurchaseResult);
    }
    
    public void OnClick_Close()
    {
        bool NeedCheckMsgBox = false;
        if (m_data != null)
        {
            // Only level-up promotions ask before closing. All other types close at once.
            NeedCheckMsgBox = (m_data.m_type == eCashPromotionShowType.LvUp);
        }

        if(NeedCheckMsgBox)
        {
            RsString.MsgBox(Ref_MessageBox.CashPromotion_Close_Ask, delegate(RsUIMessageBox msgbox, Type_MessageBoxResult res)
            {
                if(res == Type_MessageBoxResult.Yes)
                {
                    RsUIWindow.CloseWindow(this);
                }
            });
        }
        else
        {
            RsUIWindow.CloseWindow(this);
        }
    }


    void OnPurchaseResult(PurhcaseResultType result)
    {
        // The window stays open on any result other than E_SUCCEED.
        if (result == PurhcaseResultType.E_SUCCEED)
        {
            RsUIWindow.CloseWindow(this);
        }
    }
}
