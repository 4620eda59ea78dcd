/*
 * Top room window bound to the CDEditMode context. It exposes world positions for the heart, gold
 * and cash markers, shows or hides the main profile texture, and opens the cash shop on a chosen
 * tab. On show it copies the user's main profile URL into CDEditMode when one exists, then binds
 * that context.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDEditMode))]
public class RsUIWindowRoomTop : RsUIWindow
{
	public UITexture m_MainProfile;

	public GameObject m_EditHeartStart;

	public GameObject m_EditGoldStart;

	public GameObject m_EditCashStart;

	/// <summary>
	/// Falls back to the window's own transform position when the marker object is unassigned. The
	/// gold and cash properties below follow the same rule.
	/// </summary>
	public Vector3 EditHeartWorldPos
	{
		get
		{
			if (this.m_EditHeartStart != null)
			{
				return this.m_EditHeartStart.transform.position;
			}
			return base.MyTransform.position;
		}
	}

	public Vector3 EditGoldWorldPos
	{
		get
		{
			if (this.m_EditGoldStart != null)
			{
				return this.m_EditGoldStart.transform.position;
			}
			return base.MyTransform.position;
		}
	}

	public Vector3 EditCashWorldPos
	{
		get
		{
			if (this.m_EditCashStart != null)
			{
				return this.m_EditCashStart.transform.position;
			}
			return base.MyTransform.position;
		}
	}

	/// <summary>
	/// The URL is stored in CDEditMode even when it is null or empty. Here the texture widget is
	/// only shown or hidden; its image is not set.
	/// </summary>
	public void SetProfileImageToUrl(string Url)
	{
		CDEditMode.Get.MainProfileUrl = Url;
		if (this.m_MainProfile != null)
		{
			if (!string.IsNullOrEmpty(Url))
			{
				RsUtil.SetActive(this.m_MainProfile, true);
			}
			else
			{
				RsUtil.SetActive(this.m_MainProfile, false);
			}
		}
	}

	/// <summary>
	/// A null texture hides the widget and leaves its previous mainTexture in place.
	/// </summary>
	public void SetProfileImageToTexture(Texture2D tex)
	{
		if (this.m_MainProfile != null)
		{
			if (tex != null)
			{
				RsUtil.SetActive(this.m_MainProfile, true);
				this.m_MainProfile.mainTexture = tex;
			}
			else
			{
				RsUtil.SetActive(this.m_MainProfile, false);
			}
		}
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		string mainProfileUrl = RsGlobalUserMgr.Get.MyData.Profile.GetMainProfileUrl();
		// An empty URL leaves any value already held by CDEditMode in place.
		if (!string.IsNullOrEmpty(mainProfileUrl))
		{
			CDEditMode.Get.MainProfileUrl = mainProfileUrl;
		}
		base.SetContext(CDEditMode.Get);
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
	}

	public void OnToggle_RandomCharMoveProcess()
	{
		RsUIWindowCheatConsole.RandomCharMoveProcess = !RsUIWindowCheatConsole.RandomCharMoveProcess;
	}

	public void OnButton_MoveCashShop_Gold()
	{
		// Begins the cash shop mode first, then selects its tab on RsUIMode.WindowShopCash. The
		// heart and cash buttons below differ only in the tab they select.
		RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
		RsUIMode.WindowShopCash.SetCashShopTab(Type_ShopTapType.GOLD);
	}

	public void OnButton_MoveCashShop_Heart()
	{
		RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
		RsUIMode.WindowShopCash.SetCashShopTab(Type_ShopTapType.HEART);
	}

	public void OnButton_MoveCashShop_Cash()
	{
		RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
		RsUIMode.WindowShopCash.SetCashShopTab(Type_ShopTapType.CASH);
	}
}
