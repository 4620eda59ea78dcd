/*
 * Enables or disables the confirm button on the same object. OnEnable sets a starting state from
 * the tutorial flag and skin editing. After that, every frame in shop or room edit mode with skin
 * editing hidden, the button follows EditAreaCtrl's placement flag.
 */
using UnityEngine;

public class ConfirmBtnCtrl : MonoBehaviour
{
	private RsUIButton button;

	private void Awake()
	{
		this.button = base.GetComponent<RsUIButton>();
	}

	private void Update()
	{
		this.CheckState();
	}

	private void OnEnable()
	{
		if (Constants.IsStartTutorial)
		{
			this.button.isEnabled = false;
		}
		else if (RsFieldSkinManager.instance != null && !RsFieldSkinManager.instance.isShowSkinEdit)
		{
			this.button.isEnabled = true;
		}
		else
		{
			this.button.isEnabled = false;
		}
	}

	public void CheckState()
	{
		if (RsUIMode.Current == eRsUIMode.Shop_Edit || RsUIMode.Current == eRsUIMode.RoomEdit)
		{
			if (EditAreaCtrl.instance != null && RsFieldSkinManager.instance != null && !RsFieldSkinManager.instance.isShowSkinEdit)
			{
				if (EditAreaCtrl.instance.isItemOnImpossible)
				{
					this.button.isEnabled = false;
				}
				else
				{
					if (Constants.IsStartTutorial)
					{
						// During the tutorial a valid placement leaves the button as it is instead
						// of enabling it.
						return;
					}
					this.button.isEnabled = true;
				}
			}
		}
	}
}
