/*
 * Plays a single panel tween forward; on completion it rewinds the tween and re-enables it for the
 * next play.
 */
using UnityEngine;

public class EditPanelCtrl : MonoBehaviour
{
	public UITweener tweener;

	public UIButton Button_Save;

	public void PlayTween()
	{
		this.tweener.PlayForward();
	}

	public void OnComplete()
	{
		this.tweener.ResetToBeginning();
		this.tweener.enabled = true;
	}

	private void Update()
	{
	}
}
