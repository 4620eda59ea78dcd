using UnityEngine;

/// <summary>
/// Pooled popup that shows a removed item, then hides itself once its show tween ends.
/// </summary>
public class RsQuestMinusItem : MonoBehaviour, IPoolObject
{
	// Item icon
	public RsUIItemIcon    itemicon;
	// Show/hide tween player
	public RsUITweenAnimPlayer tweenPlayer;
	// UILabel number
	public UILabel lacount;
	// tempObject
	public UISprite spriteTemp;
	
	// TimeWaitingGimmick 
	public float  WaitTime = 0.5f;	//갯수체크후 사라지게하는 딜레이시간
	
	// Empty the slot and hide
	public void OnDespawned()
	{
		itemicon.EmptySlot();
		
		gameObject.SetActive(false);
	}
	
	// Show with the enable tween
	public void OnSpawned()
	{
		gameObject.SetActive(true);
		
		if(tweenPlayer != null)
		{
			tweenPlayer.SetActiveWithTween(true);
		}
		
		// Disappears when the enable tween is over
		Invoke("OnDespawned", tweenPlayer.GetTweenSelfDuration( RsUITweenAnimPlayer.eTweenSelfState.Enable));
	}
	
	// Set the item type
	public void SetItem(int ItemID)
	{
		itemicon.SetItem(ItemID, Ref_IconDataType.ITEM);
		
		// 설치형 배치물인 경우 버리기가 제대로 되지 않은 곳이 어딘가 있다...!
		// 일단은 보이게 한다.
		if( itemicon.ObjectHandler != null && itemicon.ObjectHandler.FieldObj != null )
		{
			spriteTemp.gameObject.SetActive(true);
		}
		else
		{
			spriteTemp.gameObject.SetActive(false);
		}
	}
}
