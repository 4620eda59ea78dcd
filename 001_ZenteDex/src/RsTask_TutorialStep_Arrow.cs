/*
 * Runs one tutorial step that either points at a target or removes pointers. With ShowArrow set,
 * it finds the target by ArrowTargetType: a tile, a placed item, a named NGUI button, a shop,
 * crafting or farming slot, or a button showing an item's icon. It then spawns a field arrow or a
 * panel indicator, and for UI targets it enables only the matching buttons and disables the others
 * outside the UI_Common layer. It writes the tutorial target ids and the button name into
 * Constants, and the remove branch resets them. Nothing is shown or removed while
 * RsTutorialManager's ignoreUntilNextSavePoint flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RsTaskTitleAttribute("화살표 표시,해제")]
public class RsTask_TutorialStep_Arrow : RsTask_TutorialStep
{
    /// <summary>
    /// True runs the show branch; false runs the remove branch, which reads only RemoveAll,
    /// RemoveTargetName and ArrowTargetType.
    /// </summary>
    public bool ShowArrow = true;
	
	public RsUITweenAnimPlayer.eTweenSelfState AniState =RsUITweenAnimPlayer.eTweenSelfState.Loop;
	
	//화살표 타입
	public TArrowType ArrowType = TArrowType.TAP;

	//화살표 타겟 타입
	public TArrowTargetType ArrowTargetType = TArrowTargetType.FIELD_COORD;
	
	//화살표 방향
	public TArrowDirection Arrowdirection = TArrowDirection.LEFT;

	//특정 UI, UIITEM FocusIndicator 화살표 타겟
	public string ArrowTargetUI = string.Empty;
	public float ArrowAngle;

	//거리 계산후 offset으로 위치 보정
	public int ArrowOffset_X; 
	public int ArrowOffset_Y; 
	
	//필드좌표 화살표 타겟
	public int ArrowTargetTile_X; 
	public int ArrowTargetTile_Y; 

	//필드아이템 타겟
	public int ArrowTargetObj;
	
	public bool RemoveAll;
	/// <summary>
	/// Name passed to ShowArrow for field arrows; the remove branch clears arrows by
	/// RemoveTargetName instead.
	/// </summary>
	public string ArrowName = string.Empty;
	public string RemoveTargetName = string.Empty;

	//FielTile정보 포인트
	public bool ShowFlatTile;
	/// <summary>
	/// Added to the target tile to get the far corner of the flat-tile highlight.
	/// </summary>
	public int FlatTileSize_X;
	public int FlatTileSize_Y;

	//UI아이템 타겟
	public int ArrowTargetId;
	/// <summary>
	/// Holds the arrow spawned by a field branch; the remove branch drops the reference.
	/// </summary>
	private RsTutorialArrowCtrl ArrowObject;

	//제작 타입
	public ZenteDex.GameData.Ref_CraftType CraftType = ZenteDex.GameData.Ref_CraftType.Max;
	//농장 타입
	public ZenteDex.GameData.Type_FarmType FarmType = ZenteDex.GameData.Type_FarmType.Max;
	
	public int SelectIndex;

	/// <summary>
	/// Option passed to the shop, crafting and farming focus calls.
	/// </summary>
	eRsIndicatorOption despawnOption = eRsIndicatorOption.IgnorePanelClipping;

	/// <summary>
	/// Seconds waited after the pointer is placed and before target ids or button states are set.
	/// </summary>
	float arrowActiveDelay = 0.5f;

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
        // A skipped step waits two frames and ends without spawning, removing or changing any
        // Constants value.
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            RsDebug.Log(eRsDebug.ByTed, "{0} / ignoreUntilNextSavePoint : {1}", GuiTitle(), RsTutorialManager.GET.ignoreUntilNextSavePoint);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield break;
        }
		switch(ArrowType)
		{
		// Only a HOLD arrow unlocks long touches; the remove branch locks them again.
		case TArrowType.HOLD:
			Constants.TUTO_LOCK_LONGTOUCH = false;
			break;
		default :
			break;
		}

		// Bundles the arrow settings for the UI indicator spawns; the field branches apply the
		// same values directly to the arrow object.
		TIndicatorOption IndiOption = new TIndicatorOption{
			ArrowType=ArrowType,
			Arrowdirection=Arrowdirection,
			ArrowOffset=new Vector2(ArrowOffset_X,ArrowOffset_Y),
            ArrowAngle=ArrowAngle,
			AniState=AniState
		};

	
		
		
		if (ShowArrow)
		{
			RsDebug.Log(eRsDebug.ByTed,"Tutorial Step {1} : Show Arrow / Arrow Name = {0} / Type = {2}", ArrowName, TutorialStepId, ArrowType);

			// 1. 필드코어드
			if(ArrowTargetType == TArrowTargetType.FIELD_COORD)
			{

				TileCoord coord = new TileCoord(ArrowTargetTile_X, ArrowTargetTile_Y);
				SpawnArrow(coord, out ArrowObject);
				
				if(ArrowObject != null)
				{
					ArrowObject.myCoord = coord;
					
					ArrowObject.SetAttatchField(true);
					
					ArrowObject.SetDirection(Arrowdirection);
					ArrowObject.SetArrowAngle(ArrowAngle);

					ArrowObject.SetActive(true);
					

					ArrowObject.SetOffset(IndiOption.ArrowOffset);

				}
				// The highlight runs from the tile to the tile plus FlatTileSize, so tile (10,4)
				// with size (2,3) gives the end corner (12,7).
				if(ShowFlatTile)
				{
					TileCoord endCoord = new TileCoord(coord.x+FlatTileSize_X,coord.y+FlatTileSize_Y);

					RsTutorialManager.GET.SetFlatTile(coord,endCoord);
				}
			}
			// 2. 필드 오브젝트
			else if(ArrowTargetType == TArrowTargetType.FIELD_OBJECT)
			{
				TileCoord coord;
				// If no such item is placed, nothing is spawned, no target id changes and the step
				// goes straight to its end-of-frame wait.
				if (FindItemCoord(ArrowTargetObj,out coord))
				{


					SpawnArrow(coord, out ArrowObject);

	
					if(ArrowObject != null)
					{
						ArrowObject.myCoord = coord;
						
						ArrowObject.SetAttatchField(true);

						ArrowObject.SetDirection(Arrowdirection);
		                ArrowObject.SetArrowAngle(ArrowAngle);
						ArrowObject.SetActive(true);

						ArrowObject.SetOffset(IndiOption.ArrowOffset);
					}

					yield return new WaitForSeconds(arrowActiveDelay);

					// A HOLD step makes the item only a long-touch target and any other type makes
					// it only a tap target, with the other id set to zero.
					if(ArrowType == TArrowType.HOLD)
					{
						Constants.TUTO_TargetItemId = 0;
						Constants.TUTO_LongTouch_TargetItemId = ArrowTargetObj;	
					}
					else
					{
						Constants.TUTO_TargetItemId = ArrowTargetObj;
						Constants.TUTO_LongTouch_TargetItemId = 0;
					}
				}
			}
			// 3. NGUI버튼 이름
			else if(ArrowTargetType == TArrowTargetType.UI_BUTTON_NAME)
			{
				// Enables the named button, disables the rest and returns that button's widget, or
				// null when no active button has the name.
				UIWidget targetWidget =  SetButtonStatus(ArrowTargetUI);
				RsUIIndicator indicator = RsUIPanelIndicatorMgr.Get.SpawnIndicator(targetWidget, eRsIndicatorOption.IgnorePanelClipping, IndiOption);
				if(indicator!=null)
				{
					// The indicator is spawned hidden and shown after 0.2 s plus arrowActiveDelay,
					// which is 0.7 s with the default delay.
					indicator.gameObject.SetActive(false);

				}
				yield return new WaitForSeconds(0.2f);
				yield return new WaitForSeconds(arrowActiveDelay);
				if(indicator!=null)
				{
					indicator.gameObject.SetActive(true);

				}
				Constants.TUTO_Target_ButtonName = ArrowTargetUI;
			}
			// 4. UIItem 상점
			else if(ArrowTargetType == TArrowTargetType.UI_ITEM)
			{
				
				// The item id is first mapped to a shop goods id, which is what the slot focus
				// takes.
				int shopId = RsUIMode.WindowShop.GetShopIdByItemId(ArrowTargetId);
				
				RsUIMode.WindowShop.FocusSlotByShopGoodsId(shopId, despawnOption);
				
				RsUIMode.WindowShop.UpdateLayout(IndiOption);

				yield return new WaitForSeconds(arrowActiveDelay);
				
				Constants.TUTO_TargetItemId = ArrowTargetId;

				// This overwrites the serialized field for this step instance; three shop
				// layout-item names stay enabled.
				ArrowTargetUI = "Shop_Craft_LayoutItem(Clone)";

				SetButtonStatus(ArrowTargetUI,"Shop_Set_LayoutItem(Clone)","Shop_LayoutItem(Clone)");
			}
			// 5. UIItem 제작
			else if(ArrowTargetType == TArrowTargetType.UI_CRAFTING)
			{
				{
					RsUIMode.WindowCraftingDetail.FocusIndicatorSlotByCraftId(ArrowTargetId, despawnOption);
					RsUIMode.WindowCraftingDetail.CheckFocusIndicator(IndiOption);

					yield return new WaitForSeconds(arrowActiveDelay);
					
					Constants.TUTO_TargetItemId = ArrowTargetId;
					ArrowTargetUI = "Craft_Select_LayoutItem(Clone)";
					SetButtonStatus(ArrowTargetUI);
				}
			}
			// 6. UIItem 농장
			else if(ArrowTargetType == TArrowTargetType.UI_FARMING)
			{
				RsUIMode.WindowFarmingBottomList.FocusIndicatorByFarmID(ArrowTargetId, despawnOption);
				RsUIMode.WindowFarmingBottomList.ClearIndicator(IndiOption);

				yield return new WaitForSeconds(arrowActiveDelay);
				
				Constants.TUTO_TargetItemId = ArrowTargetId;
				ArrowTargetUI = "Farming_Layoutitem(Clone)";
				SetButtonStatus(ArrowTargetUI);
			}
			else if(ArrowTargetType == TArrowTargetType.UI_ICON)
			{
				// Without item data the step ends at once, skipping the final end-of-frame wait.
				ZenteDex.GameData.DBC_ItemData itemData = ZenteDex.GameData.DBC_ItemData.GetData(ArrowTargetId, true);
				if(itemData==null)
				{
					yield break;
				}

				string icon_id = itemData.IconId;

				UIWidget targetWidget=null;

				bool isFind = false;

				// Polls once per fixed update until some active button has a child sprite named
				// after the item's icon id; nothing limits the number of polls.
				while(!isFind)
				{
					RsUIButton[] buttons = NGUITools.FindActive<RsUIButton>();
					for(int i=0;i< buttons.Length; i++)
					{
						List<UISprite> sprites = new List<UISprite>(buttons[i].gameObject.GetComponentsInChildren<UISprite>());

						bool isTarget=false;
						
						for(int j=0; j< sprites.Count; j++)
						{
							if(sprites[j].spriteName==icon_id)
							{
								isTarget=true;
							}
						}

						if(isTarget)
						{
							// When several buttons match, the last one in the array becomes the
							// target.
							buttons[i].isEnabled = true;
							targetWidget = buttons[i].gameObject.GetComponent<UIWidget>();
						}
						else
						{
							// 모달 팝업의 버튼으로 레이어 체크
							if(buttons[i].gameObject.layer!= LayerMask.NameToLayer("UI_Common"))
							{
								// Each disabled button is added to disabledButtons only once.
								buttons[i].isEnabled = false;

								if(RsTutorialManager.GET.disabledButtons.Contains(buttons[i])==false)
									RsTutorialManager.GET.disabledButtons.Add(buttons[i]);
							}
						}
					}

					if(targetWidget!=null)
					{
						isFind=true;
					}
					yield return new WaitForFixedUpdate();
				}

				RsUIIndicator indicator = RsUIPanelIndicatorMgr.Get.SpawnIndicator(targetWidget, eRsIndicatorOption.IgnorePanelClipping, IndiOption);
				if(indicator!=null)
				{
					indicator.gameObject.SetActive(true);
					
				}
			}
		}
		else
		{
			RsDebug.Log(eRsDebug.ByTed,"Tutorial Step : Remove Arrow / Target Name = {0}", RemoveTargetName);

			// RemoveAll also hides the flat-tile highlight; otherwise RemoveTargetName and
			// ArrowTargetType go to ClearArrow and the flat tile is left as it is.
			if (RemoveAll)
			{
			

				RsTutorialManager.GET.ClearAllArrows();
				RsTutorialManager.GET.HideFlatTile();
			}
			else
			{
				RsTutorialManager.GET.ClearArrow(RemoveTargetName,ArrowTargetType);
			}

			// Panel indicators are despawned in both cases, and long touches are locked again.
			RsUIPanelIndicatorMgr.Get.DespawnAll();	

			Constants.TUTO_LOCK_LONGTOUCH = true;
			Constants.TUTO_TargetItemId = 0;
			{
				Constants.TUTO_Target_ButtonName = string.Empty;
				ArrowObject = null;
			}

		}

		yield return new WaitForEndOfFrame();
	}

	private void SpawnArrow(TileCoord coord, out RsTutorialArrowCtrl result)
	{
        
		// The tile's world position is taken at the zero z layer, and z is then forced to 0.
		Vector3 pos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord, eRsFieldZValue.Zero);
		pos.z = 0;

		RsDebug.Log(eRsDebug.ByTed,"SpawnArrow : coord = {0}, pos = {1} ", coord.ToString(), pos );
		
		SpawnArrow( pos, ArrowName, out result);

	}
	
	private void SpawnArrow(Vector3 pos, string name, out RsTutorialArrowCtrl result)
	{
		// Adds a new RsTutorialArrowCtrl to the GameObject that ShowArrow returns for ArrowName
		// and ArrowType.
		result = RsTutorialManager.GET.ShowArrow(pos, name, ArrowType).AddComponent<RsTutorialArrowCtrl>();
	}
	
	/// <summary>
	/// Returns the coordinate of the first placed furniture with the item id; an id of 0 or no
	/// placement gives false and (0,0).
	/// </summary>
	public bool FindItemCoord(int itemId, out TileCoord Coord)
	{
		if(itemId != 0)
		{
			List<RsPlacementObject> temp = ObjectManager.instance.GetFurnituresByItemId(itemId);
			
			if(temp.Count > 0)
			{
				Coord = temp[0].MyCoord;
				return true;
			}
		}
		
		Coord = new TileCoord(0, 0);
		return false;	
	}

	/// <summary>
	/// Up to three names can match, and the optional names are skipped when empty so they never
	/// match a button with an empty name. The result is the last matching button's widget, or a
	/// child widget when the button itself has none.
	/// </summary>
	private UIWidget SetButtonStatus(string targetName,string targetName2="",string targetName3="")
	{
		RsUIButton[] buttons = NGUITools.FindActive<RsUIButton>();

		UIWidget result = null;

		for(int i=0;i< buttons.Length; i++)
		{
			string buttonName = buttons[i].gameObject.name;
			
			if(buttonName==targetName || (targetName2!=string.Empty && buttonName==targetName2)||(targetName3!=string.Empty && buttonName==targetName3))
			{
				buttons[i].isEnabled = true;
				result = buttons[i].gameObject.GetComponent<UIWidget>();
				if(result==null)
				{
					result = buttons[i].gameObject.GetComponentInChildren<UIWidget>();
				}
			}
			else
			{
				if(buttons[i].gameObject.layer!= LayerMask.NameToLayer("UI_Common"))
				{
					buttons[i].isEnabled = false;
					if(RsTutorialManager.GET.disabledButtons.Contains(buttons[i])==false)
						RsTutorialManager.GET.disabledButtons.Add(buttons[i]);
				}
			}
		}

		return result;	
	}

	public string GuiTitle()
	{
		return "화살표 표시,해제";
	}

	public override string GuiDesc()
	{
		// Returns a single space.
		return string.Format("{0}",' ');
	}
}

/// <summary>
/// Carries one step's arrow settings to the indicator spawns; its defaults match the step's own.
/// </summary>
public class TIndicatorOption
{
	public TArrowType ArrowType = TArrowType.TAP;
	public TArrowDirection Arrowdirection = TArrowDirection.LEFT;
	public Vector2 ArrowOffset = Vector2.zero;
	public float ArrowAngle=0.0f;
	public RsUITweenAnimPlayer.eTweenSelfState AniState =RsUITweenAnimPlayer.eTweenSelfState.Loop;
}
