/*
 * Shows the circular button menu for the object being edited and keeps the buttons' enabled state
 * in step with that object. ShowCircleUI disables every button during the tutorial. Otherwise flip
 * is off for wall furniture, and sell and keep follow the object's flags but are forced off while
 * an upgradeable object reports its upgrade status. While shown in edit mode, OnUpdateUI moves the
 * menu with the object and turns sell and keep back on from the flags once that status ends.
 * isOnHideAfter stays false from ShowCircleUI until OnHideAfter runs.
 */
using UnityEngine;

public class RsUIWindowObjectCircleUI : RsUIWindow
{
	public DragAreaCtrl DragArea_BG;
	public RsUIButton 	FlipButton;
	public RsUIButton	SellButton;
	public RsUIButton	KeepButton;
	public RsUIButton	CancelButton;
	public RsUIButton	InfoButton;
	public RsUIButton	ComfirmButton;
	//배치 버튼

	bool isShow = false;
	public bool isOnHideAfter = true;

	/// <summary>
	/// Outside the tutorial every branch reads ObjectManager.instance.attachObject, so an object
	/// must be attached before this is called.
	/// </summary>
	public void ShowCircleUI()
	{
		isShow = true;
		isOnHideAfter = false;
		ShowWindow();

        //튜토리얼 중이라면
        if (Constants.IsStartTutorial)
        {
            FlipButton.isEnabled = false;
            SellButton.isEnabled = false;
            KeepButton.isEnabled = false;
            CancelButton.isEnabled = false;
            InfoButton.isEnabled = false;
            ComfirmButton.isEnabled = false;
        }
        else
        {       
        
            //벽 에디트라면
            if (ObjectManager.instance.attachObject.ObjectKind == eRsFieldObjectKind.Furniture_Wall)
            {
                FlipButton.isEnabled = false;
            }
            else
            {
                FlipButton.isEnabled = true;
            }
        
			bool bSell = ObjectManager.instance.attachObject.isSell;
			bool bKeep = ObjectManager.instance.attachObject.isKeep;

			//롤업그레이드 중이라면 가구 아이템 판매불가
			if(ObjectManager.instance.attachObject.dbcItemData.Upgradeable && ObjectManager.instance.attachObject.CheckUpgradeStatus())
			{
				bSell = false;
				bKeep = false;
			}

			SellButton.isEnabled = bSell;
			KeepButton.isEnabled = bKeep;
		}
	}

	public void HideCircleUI()
	{
		isShow = false;
		CloseWindow();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		isOnHideAfter = true;
	}

    /// <summary>
    /// Sell and keep are only ever switched on here, each only while it is disabled, and only
    /// outside the tutorial when the upgradeable object no longer reports its upgrade status.
    /// </summary>
    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        if (isShow && ObjectManager.instance.isEditMode)
		{
			ObjectManager.instance.MoveCircleUI(this.gameObject);

			//업그레이드중이라면 판매, 보관 버튼 활성화 시켜주자.
			if(!Constants.IsStartTutorial
				&& ObjectManager.instance.attachObject.dbcItemData != null
				&& ObjectManager.instance.attachObject.dbcItemData.Upgradeable
				&& !ObjectManager.instance.attachObject.CheckUpgradeStatus())
			{
				if(SellButton.isEnabled == false)
				{
					SellButton.isEnabled = ObjectManager.instance.attachObject.isSell;
				}

				if(KeepButton.isEnabled == false)
				{
					KeepButton.isEnabled = ObjectManager.instance.attachObject.isKeep;
				}
			}
		}
	}
}
