/*
 * Drives the account-creation window: the player builds a character from part lists, picks a tree,
 * then enters and checks a nickname. Choices live in the shared CDAccountCreate context.
 * UpdateCharEditItemList fills the per-type ID lists, SelectPartType shows one list in the scroll
 * layout, and SelectPartItem writes the pick back to the context. ApplyCharLook and ApplyTreeLook
 * then respawn the previews from the context. OnShowAfter sets this up in order (InitParts, lists,
 * body-type tab, tree), and OnHideBefore despawns all four preview handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using System;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

[ContextLink(typeof(CDAccountCreate))]
public class RsUIWindowAccountCreate : RsUIWindow, ICharPartSlotOwner
{
	public RsUISubState SubState;
	public RsObjectHandler CharHandler;
	public RsObjectHandler CharHandlerComplete;
	public RsObjectHandler TreeHandler;
	public RsObjectHandler TreeHandlerComplete;
	public UIInput InputNickName;
	public GameObject TreeChangeEffect;
	public float TreeChangeWaitSeconds = 1f;
	/// <summary>
	/// Part ID lists, one per editable part type, cleared and refilled together by
	/// UpdateCharEditItemList; the body-type list does not depend on the current body, the others
	/// do.
	/// </summary>
	private List<int> CharPartBodyTypeList = new List<int>();
	private List<int> CharPartBodyColorList = new List<int>();
	private List<int> CharPartFaceSkinList = new List<int>();
	private List<int> CharPartHairColorList = new List<int>();
	private List<int> CharPartClothesSkinList = new List<int>();
	/// <summary>
	/// The part type whose list is currently in the scroll layout; SelectPartType skips rebuilding
	/// when asked for this same type without bReSet.
	/// </summary>
	private Type_CharPartType CurListCharPartType;
	public RsUILayoutScrollView CharacterEditSlotLayout;
	/// <summary>
	/// Part ID highlighted in the scroll layout, read by IsSelectedSlot; set from the context on
	/// tab change and from the clicked slot on selection.
	/// </summary>
	private int nSelectCharPartId;
	/// <summary>
	/// Ensures the character-creation action log is written at most once per showing; reset in
	/// OnShowAfter.
	/// </summary>
	private bool sendLog;


	bool ICharPartSlotOwner.IsSelectedSlot(int charPartID)
	{
		// A slot is highlighted only when its ID equals the last selected or tab-default part ID.
		if (nSelectCharPartId == charPartID)
		{
			return true;
		}

		return false;
	}

	DBC_CharPartData ICharPartSlotOwner.GetCurrentPartData(Type_CharPartType partType)
	{
		// Looks the part up by the ID the context currently holds for that type, so slots compare
		// against the live choice.
		return DBC_CharPartData.GetData(CDAccountCreate.Get.GetCharPartID(partType), false);
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		SetContext(CDAccountCreate.Get);
		if (CharacterEditSlotLayout != null)
		{
			// Slot clicks arrive through OnLayoutEvent, which turns them into part selections.
			CharacterEditSlotLayout.onLayoutEvent = new RsUILayout.LayoutEventFunc(this.OnLayoutEvent);
		}
		RsUtil.SetActive(TreeChangeEffect, false);
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// InitParts must run before the lists are built because UpdateCharEditItemList filters by
		// the context's Char_ID.
		CDAccountCreate.Get.InitParts();
		UpdateCharEditItemList();
		// bReSet forces the rebuild even if the body-type tab was already the current one from an
		// earlier showing.
		SelectPartType(Type_CharPartType.BODYTYPE, true);
		ApplyTreeLook();
		sendLog = false;
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();
		// Slot visuals are refreshed again once the show animation ends.
		UpdateLayoutSlotInfo();
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();
		if (CharHandler != null)
			CharHandler.DespawnObject(false);
		if (CharHandlerComplete != null)
			CharHandlerComplete.DespawnObject(false);
		if (TreeHandler != null)
			TreeHandler.DespawnObject(false);
		if (TreeHandlerComplete != null)
			TreeHandlerComplete.DespawnObject(false);
	}

	// Update is called once per frame
	public void Update()
	{
		// Only a length of two or more enables ValidNickName; the full character and space checks
		// happen in OnClickCreateComplete.
		if (InputNickName != null && InputNickName.value.Length >= 2)
		{
			CDAccountCreate.Get.ValidNickName = true;
		}
		else
		{
			CDAccountCreate.Get.ValidNickName = false;
		}

	}

	public void UpdateLayoutScroll(List<int> DisplayItems)
	{
		if (CharacterEditSlotLayout != null && DisplayItems != null)
		{

			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			for (int i = 0; i < DisplayItems.Count; i++)
			{
				// Each slot gets this window as its ICharPartSlotOwner together with its part ID.
				list.Add(new RsUILayoutCharPartSlot.SlotData(DisplayItems[i], this));
			}
			CharacterEditSlotLayout.AutoSettingLayout(false, list.Count, list);

		}
	}

	public void UpdateLayoutSlotInfo()
	{
		if (CharacterEditSlotLayout != null)
		{
			List<RsUILayoutCharPartSlot> slotItems = CharacterEditSlotLayout.FindDrawItems<RsUILayoutCharPartSlot>();
			foreach (RsUILayoutCharPartSlot slotItem in slotItems)
			{
				// Updates the existing slots in place, without rebuilding the layout, so a new
				// highlight shows at once.
				slotItem.UpdateSlotInfo();
			}
		}
	}

	public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		if (layoutEvent == eRsLayoutEvent.ClickDrawItem)
		{
			RsUILayoutCharPartSlot.SlotData slotData = item.GetDrawData<RsUILayoutCharPartSlot.SlotData>();
			if (slotData != null && slotData.CharPartData != null)
			{
				// Writes the choice into the context and refreshes the preview before the tooltip
				// is shown.
				this.SelectPartItem(slotData.CharPartData);
				
				// 터치하면 바로 툴팁 생성
				RsUIMode.WindowTooltipString.ShowTooltip(slotData.CharPartData.Name, drawItem.transform.position, drawItem.transform, UIWidget.Pivot.Center, true);
				UpdateLayoutSlotInfo();
			}
		}
	}

	public void OnClickItemPartBodyType()
	{
		SelectPartType(Type_CharPartType.BODYTYPE);
	}
	public void OnClickItemPartBodyColor()
	{
		SelectPartType(Type_CharPartType.BODYCOLOR);
	}
	public void OnClickItemPartFaceSkin()
	{
		SelectPartType(Type_CharPartType.FACESKIN);
	}
	public void OnClickItemPartHairColor()
	{
		SelectPartType(Type_CharPartType.HAIRCOLOR);
	}
	public void OnClickItemPartClothesSkin()
	{
		SelectPartType(Type_CharPartType.CLOTHESSKIN);
	}

	public void OnClickRandomSelect()
	{
		// Body type is not randomized; each other list is used only if it has entries, so an empty
		// list leaves that part as it was.
		if (CharPartBodyColorList.Count > 0)
		{
			CDAccountCreate.Get.BodyColorDataID = CharPartBodyColorList[RsNetRandom.CreateRandomNumber(0, CharPartBodyColorList.Count)];
		}
		if (CharPartFaceSkinList.Count > 0)
		{
			CDAccountCreate.Get.FaceSkinDataID = CharPartFaceSkinList[RsNetRandom.CreateRandomNumber(0, CharPartFaceSkinList.Count)];
		}
		if (CharPartHairColorList.Count > 0)
		{
			CDAccountCreate.Get.HairColorDataID = CharPartHairColorList[RsNetRandom.CreateRandomNumber(0, CharPartHairColorList.Count)];
		}
		if (CharPartClothesSkinList.Count > 0)
		{
			CDAccountCreate.Get.ClothSkinDataID = CharPartClothesSkinList[RsNetRandom.CreateRandomNumber(0, CharPartClothesSkinList.Count)];
		}
		// Rebuilds the current tab with bReSet so the highlight and preview pick up the random
		// IDs.
		SelectPartType(CurListCharPartType, true);
	}

	public void SelectPartType(Type_CharPartType PartType, bool bReSet = false)
	{
		// Clicking the tab already shown does nothing.
		if (PartType == CurListCharPartType && bReSet == false)
			return;

		CurListCharPartType = PartType;
		// The highlight starts on the part the context already holds for this type.
		nSelectCharPartId = CDAccountCreate.Get.GetCharPartID(CurListCharPartType);
		switch (CurListCharPartType)
		{
			case Type_CharPartType.BODYTYPE:
			UpdateLayoutScroll(CharPartBodyTypeList);
			break;
			case Type_CharPartType.BODYCOLOR:
			UpdateLayoutScroll(CharPartBodyColorList);
			break;
			case Type_CharPartType.FACESKIN:
			UpdateLayoutScroll(CharPartFaceSkinList);
			break;
			case Type_CharPartType.HAIRCOLOR:
			UpdateLayoutScroll(CharPartHairColorList);
			break;
			case Type_CharPartType.CLOTHESSKIN:
			UpdateLayoutScroll(CharPartClothesSkinList);
			break;
		}

		// Runs even for a type without a list case, so the preview always matches the context.
		ApplyCharLook();
	}

	private void ApplyCharLook()
	{
		if (CharHandler != null)
		{
			// Both the editing preview and the completion-screen preview are rebuilt from the same
			// context, so they stay identical.
			CharHandler.InitCustomObject(CDAccountCreate.Get);
			CharHandler.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal);
		}

		if (CharHandlerComplete != null)
		{
			CharHandlerComplete.InitCustomObject(CDAccountCreate.Get);
			CharHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal);
		}
	}

	public void UpdateCharEditItemList()
	{
		CDAccountCreate.Get.SettingPresetEquipItem();
		
		CharPartBodyTypeList.Clear();
		CharPartBodyColorList.Clear();
		CharPartFaceSkinList.Clear();
		CharPartHairColorList.Clear();
		CharPartClothesSkinList.Clear();


		List<DBC_CharPartData> ListInfo = DBC_CharPartData.GetAll();
		for (int i = 0; i < ListInfo.Count; i++)
		{
			// Parts not flagged IsCreate never appear during account creation.
			if (ListInfo[i].IsCreate == false)
				continue;

			// Body-type parts are always listed; other parts only when their ReqBodyType equals
			// the current Char_ID. For example, after picking body 2 only hair colors with
			// ReqBodyType 2 remain.
			if ((int)ListInfo[i].ReqBodyType == CDAccountCreate.Get.Char_ID || ListInfo[i].CharPartType == Type_CharPartType.BODYTYPE)
			{
				switch (ListInfo[i].CharPartType)
				{
					case Type_CharPartType.BODYTYPE:
					CharPartBodyTypeList.Add(ListInfo[i].CharPartId);
					break;
					case Type_CharPartType.BODYCOLOR:
					CharPartBodyColorList.Add(ListInfo[i].CharPartId);
					break;
					case Type_CharPartType.FACESKIN:
					CharPartFaceSkinList.Add(ListInfo[i].CharPartId);
					break;
					case Type_CharPartType.HAIRCOLOR:
					CharPartHairColorList.Add(ListInfo[i].CharPartId);
					break;
					case Type_CharPartType.CLOTHESSKIN:
					CharPartClothesSkinList.Add(ListInfo[i].CharPartId);
					break;
				}
			}
		}
	}

	public void SelectPartItem(DBC_CharPartData CharPartData)
	{
		nSelectCharPartId = CharPartData.CharPartId;
		if (CharPartData.CharPartType == Type_CharPartType.BODYTYPE)
		{
			// A body-type part's ID is used directly as the character ID.
			CDAccountCreate.Get.Char_ID = CharPartData.CharPartId;
			DBC_CharData NewCharData = DBC_CharData.GetData(CDAccountCreate.Get.Char_ID, true);
			if (NewCharData != null)
			{
				// Changing body resets all six part IDs to that character's defaults, because
				// parts of the old body may not fit the new one. Eye color and hair skin have no
				// tab here and only change this way.
				CDAccountCreate.Get.EyeColorDataID = NewCharData.DefaultEyeColorPartId;
				CDAccountCreate.Get.HairSkinDataID = NewCharData.DefaultHairSkinPartId;
				CDAccountCreate.Get.HairColorDataID = NewCharData.DefaultHairColorPartId;
				CDAccountCreate.Get.ClothSkinDataID = NewCharData.DefaultClothSkinPartId;
				CDAccountCreate.Get.BodyColorDataID = NewCharData.DefaultBodyColorPartId;
				CDAccountCreate.Get.FaceSkinDataID = NewCharData.DefaultFaceSkinPartId;
			}
			// The lists are rebuilt for the new body, but the scroll still shows the body-type
			// list, which does not depend on body.
			UpdateCharEditItemList();

			ApplyCharLook();
		}
		else if (CharPartData.CharPartType == Type_CharPartType.BODYCOLOR)
		{
			CDAccountCreate.Get.BodyColorDataID = CharPartData.CharPartId;
			ApplyCharLook();
		}
		else if (CharPartData.CharPartType == Type_CharPartType.FACESKIN)
		{
			CDAccountCreate.Get.FaceSkinDataID = CharPartData.CharPartId;
			ApplyCharLook();
		}
		else if (CharPartData.CharPartType == Type_CharPartType.HAIRCOLOR)
		{
			CDAccountCreate.Get.HairColorDataID = CharPartData.CharPartId;
			ApplyCharLook();
		}
		else if (CharPartData.CharPartType == Type_CharPartType.CLOTHESSKIN)
		{
			CDAccountCreate.Get.ClothSkinDataID = CharPartData.CharPartId;
			ApplyCharLook();
		}
	}

	public void OnClickCharRotCW()
	{
		if (CharHandler != null && CharHandler.CharObj != null)
		{
			RsObjectChar objChar = CharHandler.CharObj;
			// The two flags form a four-step clockwise cycle: left+front → left+back → right+back
			// → right+front → left+front. Each click changes exactly one flag.
			if (objChar.SkelAnimControl.IsDirLeft)
			{
				if (objChar.SkelAnimControl.IsDirFront)
				{
					objChar.SkelAnimControl.IsDirFront = false;
				}
				else
				{
					objChar.SkelAnimControl.IsDirLeft = false;
				}
			}
			else
			{
				if (objChar.SkelAnimControl.IsDirLeft == false)
				{
					if (objChar.SkelAnimControl.IsDirFront)
					{
						objChar.SkelAnimControl.IsDirLeft = true;
					}
					else
					{
						objChar.SkelAnimControl.IsDirFront = true;
					}
				}
			}
		}
	}
	public void OnClickCharRotCCW()
	{
		if (CharHandler != null && CharHandler.CharObj != null)
		{
			RsObjectChar objChar = CharHandler.CharObj;
			// Counter-clockwise walks the same cycle in reverse: left+front → right+front →
			// right+back → left+back → left+front.
			if (objChar.SkelAnimControl.IsDirLeft)
			{
				if (objChar.SkelAnimControl.IsDirFront)
				{
					objChar.SkelAnimControl.IsDirLeft = false;
				}
				else
				{
					objChar.SkelAnimControl.IsDirFront = true;
				}
			}
			else
			{
				if (objChar.SkelAnimControl.IsDirLeft == false)
				{
					if (objChar.SkelAnimControl.IsDirFront)
					{
						objChar.SkelAnimControl.IsDirFront = false;
					}
					else
					{
						objChar.SkelAnimControl.IsDirLeft = true;
					}
				}
			}
		}
	}

	public void OnClickTreeYellow()
	{
		// Each button passes a fixed tree ID to TreeChange.
		TreeChange(3001);
	}
	public void OnClickTreeRed()
	{
		TreeChange(3000);
	}
	public void OnClickTreeGreen()
	{
		TreeChange(3003);
	}
	public void OnClickTreeBlue()
	{
		TreeChange(3002);
	}

	private void ApplyTreeLook()
	{
		if (TreeHandler != null)
		{
			// Spawns the tree for the context's StarTreeID. ID 3099 gets farm_stand01, every other
			// ID farm_selecting03; the completion-screen handler below follows the same rule.
			TreeHandler.SpawnFieldObjectInUI(CDAccountCreate.Get.StarTreeID);

			if (CDAccountCreate.Get.StarTreeID == 3099)
			{
				TreeHandler.SettingStartAnimInfo(Ref_AnimationLists.farm_stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
			}
			else
			{
				TreeHandler.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting03, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
			}
		}

		if (TreeHandlerComplete != null)
		{

			TreeHandlerComplete.SpawnFieldObjectInUI(CDAccountCreate.Get.StarTreeID);

			if (CDAccountCreate.Get.StarTreeID == 3099)
			{
				TreeHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.farm_stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
			}
			else
			{
				TreeHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting03, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
			}
		}

	}


	private void TreeChange(int treeID)
	{
		// When the ID differs, the change runs as an effect-then-swap coroutine if an effect
		// object and a positive wait are configured, and otherwise at once. Picking the current
		// tree again just respawns it.
		if (CDAccountCreate.Get.StarTreeID != treeID)
		{
			// Effect 주고 바뀌도록 수정
			if (TreeChangeEffect != null && TreeChangeWaitSeconds > 0f)
			{
				// Cancels any pending swap so that only the last picked tree is applied after the
				// wait.
				StopAllCoroutines();
				StartCoroutine(_TreeChange(treeID));
			}
			else
			{
				CDAccountCreate.Get.StarTreeID = treeID;
				ApplyTreeLook();
			}
		}
		else
		{
			ApplyTreeLook();
		}
	}

	// 파티클 나오면서 기존 오브젝트 꺼지고, 새 나무 켜지도록.
	private IEnumerator _TreeChange(int treeID)
	{
		// The ID is stored before the wait, so a second click within the wait compares against the
		// new tree.
		CDAccountCreate.Get.StarTreeID = treeID;

		// Turning the effect off then on restarts it even if it was still active from an earlier
		// change.
		RsUtil.SetActive(TreeChangeEffect, false);
		RsUtil.SetActive(TreeChangeEffect, true);

		yield return new WaitForSeconds(TreeChangeWaitSeconds);

		ApplyTreeLook();
	}

	public void OnClickTreeSelectComplete()
	{

		// The tree's item data supplies the name for the confirmation text; without it the flow
		// stops with an error log.
		DBC_ItemData itemData = DBC_ItemData.GetData(CDAccountCreate.Get.StarTreeID, true);
		if (itemData == null)
		{
			RsDebug.LogError(eRsDebug.UI, "RsUIWindowAccountCreate.OnClickTreeSelectComplete[ StarTree ItemData is null. ] StarTreeID = {0}", CDAccountCreate.Get.StarTreeID);
			return;
		}

		RsString.MsgBox(Ref_MessageBox.Make_Account_Confirm_Tree, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
		{
			if (Type_MessageBoxResult.OK == result)
			{
				if (SubState != null)
				{
					// The action log is sent only on the first confirmation per showing, even if
					// the player goes back and confirms again.
					if (sendLog == false)
					{
						RsPlatformMgr.Get.Write_ActionLog(RsPlatformMgr.eActionLog.CharacterCreation);
						sendLog = true;
					}

					SubState.SetState(eRsUISubState.CreateAccount_InputName, false);
				}
			}
		}, itemData.Name);


	}

	public void OnClickCreateComplete()
	{
		string name = string.Empty;
		if (InputNickName != null)
		{
			name = InputNickName.value;
		}

		// Checks run in order: empty or containing a space gives the blank message, then a
		// disallowed character or a length under two gives the letter message. For example, "ab c"
		// fails the first check, "a" and "ab!" fail the second.
		if (string.IsNullOrEmpty(name)
			|| name.Contains(" "))
		{
			RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Blank);
			return;
		}

		if (IsCheckAllowChar(name) == false || name.Length < 2)
		{
			RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Letter);
			return;
		}

		// The name is stored before the server check so the check's result can use it from the
		// context.
		CDAccountCreate.Get.NickName = name;
		RsRequest.Do_CheckNickName(name);
	}

	public void OnClickObjectSelect()
	{
		if (TreeHandler != null && TreeHandler.FieldObj != null)
		{
			// Replays the tree animation with forceAni, so a tap restarts it even while it is
			// playing; 3099 again uses its own clip.
			if (CDAccountCreate.Get.StarTreeID == 3099)
			{
				TreeHandler.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, forceAni: true);
			}
			else
			{
				TreeHandler.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting03, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, forceAni: true);
			}
		}

		if (TreeHandlerComplete != null && TreeHandlerComplete.FieldObj != null)
		{
			if (CDAccountCreate.Get.StarTreeID == 3099)
			{
				TreeHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, forceAni: true);
			}
			else
			{
				TreeHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.farm_selecting03, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, forceAni: true);
			}
		}

		if (CharHandlerComplete != null && CharHandlerComplete.CharObj != null)
		{
			// On the completion preview the character plays touch_tree alongside the tree.
			CharHandlerComplete.SettingStartAnimInfo(Ref_AnimationLists.touch_tree, null, RsSkelAnimControl.ePlayType.AutoSetting, forceAni: true);
		}
	}

	private bool IsCheckAllowChar(string name)
	{

		for (int i = 0; i < name.Length; i++)
		{
			char ch = name[i];
			// ASCII digits and letters pass; anything else must fall in the code range from '가'
			// through U+D7AF. For example, "가a1" passes and "é" or "_" fails.
			if (ch >= '0' && ch <= '9' || (ch >= 'A' && ch <= 'Z' || ch >= 'a' && ch <= 'z'))
			{
				continue;
			}

			Int32 unicode = Convert.ToInt32(ch);
			if (Convert.ToInt32('가') <= unicode && unicode <= Convert.ToInt32('\uD7AF'))
			{
				continue;
			}

			return false;
		}

		// An empty string passes, but OnClickCreateComplete rejects empty names before calling
		// this.
		return true;

	}
}
