/*
 * Holds two tasks that load cash promotion data, one at login and one on level up. Each shows a
 * wait window, then sets the data locally when the network kind is Valrinor. For the Client kind
 * it sends a request and waits for the reply, and the reply callback stores the result. Afterwards
 * the task runs the promotion display coroutine and waits for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;

public class RsTask_CashPromotionLogin : RsTask_Base
{
	public RsTask_CashPromotionLogin() { }

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		// 로그인 보너스 팝업들이 종료될때까지 대기
		while (RsGlobalUserMgr.Get.MyData.LoginBonus.isShowLoginBonusWindow)
			yield return true;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_CashPromotion", true);

        // For any other network kind nothing is loaded, but the wait window is still shown and
        // hidden.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsCashPromotionMgr.Get.SetLogin_Valrinor();  
        }

        else if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
        {
            REQ_CASHPROMOTION_LOGIN req = new REQ_CASHPROMOTION_LOGIN();
            yield return RsNetwork.Get.Request<RES_CASHPROMOTION_LOGIN>(req, Res_CashPromotionLogin_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_CashPromotion", false);

		// At login, promotions are shown only if the manager instance already exists.
		if (RsCashPromotionMgr.IsInstancing)
			yield return StartCoroutine(RsCashPromotionMgr.Get._ShowCashPromotion());
	}

	/// <summary>
	/// Applies the reply only on SUCCESS and returns PassThrough in every case.
	/// </summary>
	public eCommonResponse Res_CashPromotionLogin_Client(Ref_CmdResult cmdResult, RES_CASHPROMOTION_LOGIN res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			RsCashPromotionMgr.Get.SetLogin_Client(res);
		}

		return eCommonResponse.PassThrough;
	}
}

public class RsTask_CashPromotionLvUp : RsTask_Base
{
    public RsTask_CashPromotionLvUp() { }

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_CashPromotion", true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsCashPromotionMgr.Get.SetLvUp_Valrinor();
        }

        else if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
        {
            REQ_CASHPROMOTION_LVUP req = new REQ_CASHPROMOTION_LVUP();
            yield return RsNetwork.Get.Request<RES_CASHPROMOTION_LVUP>(req, Res_CashPromotionLvUp_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_CashPromotion", false);

         yield return StartCoroutine(RsCashPromotionMgr.Get._ShowCashPromotion());
    }

    public eCommonResponse Res_CashPromotionLvUp_Client(Ref_CmdResult cmdResult, RES_CASHPROMOTION_LVUP res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            RsCashPromotionMgr.Get.SetLvUp_Client(res);
        }

        return eCommonResponse.PassThrough;
    }
}
