/*
 * Keeps a single shared instance that plays all its tweens forward together; OnComplete rewinds
 * each tween to the start and re-enables it so ShowUI can play them again.
 */
using UnityEngine;

public class EditModeCommonCtrl : MonoBehaviour
{
	public static EditModeCommonCtrl instance;

	public UITweener[] tweener;

	private void Awake()
	{
		EditModeCommonCtrl.instance = this;
	}

	public void ShowUI()
	{
		for (int i = 0; i < this.tweener.Length; i++)
		{
			this.tweener[i].PlayForward();
		}
	}

	public void OnComplete()
	{
		for (int i = 0; i < this.tweener.Length; i++)
		{
			this.tweener[i].ResetToBeginning();
			this.tweener[i].enabled = true;
		}
	}

	private void Update()
	{
	}
}
