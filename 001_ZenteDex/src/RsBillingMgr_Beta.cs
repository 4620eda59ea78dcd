/*
 * Beta billing: initialization only loads goods data, and every purchase shows a notice and ends
 * cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using UnityEngine;

public class RsBillingMgr_Beta : RsBillingMgr
{
	public RsBillingMgr_Beta()
	{
	}

	public override IEnumerator _InitBillingProcess()
	{
		InitDbcData();
		// Marked initialized with no store connection, one frame after loading goods data.
		m_isInit = true;
		yield return new WaitForEndOfFrame();

	}

	protected override void PurchaseProduct ()
	{
		RsString.MsgBox(Ref_MessageBox.CBT_Notice);
		SetPurchaseResult(PurhcaseResultType.Cancel);
	}
}
