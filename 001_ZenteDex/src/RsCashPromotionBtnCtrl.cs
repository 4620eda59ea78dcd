/*
 * Shows or hides a first-purchase promotion button to match
 * RsCashPromotionMgr.Get.hasFirstBuyPromotion. Awake sets the starting state without animating a
 * change, and Update polls the flag every frame to play a show or hide tween. While the button is
 * active, Update also refreshes the remaining-time label from FirstBuyExpireDate. A click asks the
 * manager to open the promotion.
 */
using UnityEngine;

public class RsCashPromotionBtnCtrl : MonoBehaviour
{
    public RsUITweenAnimPlayer m_tween;

    public UILabel m_RemainTimeLabel;

    private bool m_isActivated = false;

    private void Awake()
    {
        m_isActivated = RsCashPromotionMgr.Get.hasFirstBuyPromotion;

        RsUtil.SetActive(m_tween, m_isActivated);

        if ( null != m_tween && m_isActivated )
        {
            m_tween.Play_Window_ShowAction(false);
        }
    }

    void Update()
    {
        // Only a change in the flag starts a tween, so the show or hide animation is not restarted
        // every frame.
        if ( m_isActivated != RsCashPromotionMgr.Get.hasFirstBuyPromotion )
        {
            m_isActivated = RsCashPromotionMgr.Get.hasFirstBuyPromotion;

            if ( null != m_tween )
            {
                if ( m_isActivated )
                {
                    RsUtil.SetActive(m_tween, true);
                    m_tween.Play_Window_ShowAction(false);
                }
                else
                {
                    m_tween.Play_Window_HideAction(false);
                }
            }
        }

        if ( m_isActivated )
        {
            RsUtil.SetLabelText(m_RemainTimeLabel, RsUtil.GetRemainTime(RsCashPromotionMgr.Get.FirstBuyExpireDate));
        }
    }

    public void OnClick_FirstBuyPromotion()
    {
        RsCashPromotionMgr.Get.ShowFirstBuyPromotion();
    }

}
