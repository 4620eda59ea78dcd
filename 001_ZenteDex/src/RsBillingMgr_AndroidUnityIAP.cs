/*
 * Android Unity IAP billing manager that adds nothing to the base class.
 */
using ZenteDex.GameData;
using UnityEngine;

public class RsBillingMgr_AndroidUnityIAP : RsBillingMgr
{
	public RsBillingMgr_AndroidUnityIAP()
	{

	}
}
