/*
 * Fetches the login bonus when there is no tutorial manager or the main-room tutorial is complete.
 * In that case it shows the packet wait window and sends a request that matches the network kind,
 * and the response handler stores the result in the user's data. Otherwise it only marks the daily
 * reset and registers the bonus event callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;

/// <summary>
/// 접속보상 처리
/// </summary>
public class RsTask_LoginBonus : RsTask_Base
{
    public RsTask_LoginBonus()
    {
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        if ( null == RsTutorialManager.GET || true == RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom )
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow( "_LoginBonus", true );

            // Only the Valrinor and Client kinds send a request. Any other kind just shows the
            // wait window and hides it again.
            if ( RsNetwork.Get.Kind == eRsNetworkKind.Valrinor )
            {
                CheckInGamePromotionReq req = new CheckInGamePromotionReq();
                yield return RsNetwork.Get.RequestValrinor<CheckInGamePromotionRes>( req, Res_CheckInGamePromotion, 0f, true, 0f );
            }
            else if ( RsNetwork.Get.Kind == eRsNetworkKind.Client )
            {
                REQ_LOGINBONUS req = new REQ_LOGINBONUS();
                yield return RsNetwork.Get.Request<RES_LOGINBONUS>( req, Res_LoginBonux_Client, 0f );
            }

            // The window is hidden only after the yielded request finishes, under the same key
            // that was used to show it.
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow( "_LoginBonus", false );
        }
        else
        {
            // 안끼어들게 한다
            RsGlobalUserMgr.Get.MyData.LoginBonus.dailyReset = true;
            RsGlobalUserMgr.Get.MyData.LoginBonus.SetEventCallback();
        }

        yield return new WaitForEndOfFrame();
    }

    public ZenteDex.Network.eCommonResponse Res_CheckInGamePromotion( ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.CheckInGamePromotionRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo )
    {
        if ( cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS )
            RsGlobalUserMgr.Get.MyData.LoginBonus.SetByValrinor( res );

        // Both handlers return PassThrough whatever the result, and on failure they change no user
        // data.
        return eCommonResponse.PassThrough;
    }

    public ZenteDex.Network.eCommonResponse Res_LoginBonux_Client( ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_LOGINBONUS res, System.EventArgs args )
    {
        if ( cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS )
        {
            RsGlobalUserMgr.Get.MyData.LoginBonus.SetByClient( res );
            // The post box is cleared before it is refilled from the response, so any post missing
            // from the response is dropped.
            RsGlobalUserMgr.Get.MyData.PostBox.PostDict.Clear();
            RsGlobalUserMgr.Get.MyData.PostBox.SetByDB( res.PostDict );
            RsGlobalUserMgr.Get.MyData.PostBox.RefreshPostBoxObject();
        }

        return eCommonResponse.PassThrough;
    }
}
