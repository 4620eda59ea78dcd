/*
 * Loading window shown while a craft, a zone opening or a dye runs. Each Show method binds the
 * CDCraftingLoading context, begins Craft_Loading, resets progress and starts a character
 * animation. OnUpdateUI advances a percentage each frame over AnimTime seconds and holds it at 98
 * until IsProcessEnd is set. Clicks during a craft play a random touch animation.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLinkAttribute(typeof(CDCraftingLoading))]
public class RsUIWindowCraftingLoading : RsUIWindow
{
    public RsUICommonItemInfo m_MainGetItemSlot;
    [RsEnumStringAttribute(typeof(ZenteDex.GameData.Ref_AnimationLists), true, 58, null, new int[] { 1010 })]
    public string DyeAnimName = Ref_AnimationLists.craft_alchemy.ToString();
    /// <summary>
    /// Animation length in seconds used by the dye loading in place of a data row value.
    /// </summary>
    public int DyeAnimTime = 5;
    public string DyeAnimAttachedSkin;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    /// <summary>
    /// Seconds the bar takes to go from 0 to 100, and the current bar value; each Show method
    /// resets both.
    /// </summary>
    int AnimTime = 0;
    float PercentValue = 0;

    public bool IsComplete = false;
    /// <summary>
    /// Until this is set to true, the bar is held at 98.
    /// </summary>
    public bool IsProcessEnd = false;
    public bool IsCloseWindow = false;

    public RsObjectHandler CharacterHandler;

    /// <summary>
    /// Set only by the craft loading and cleared on hide, so clicks play touch animations only for
    /// crafts.
    /// </summary>
    bool IsTouchAnim = false;
    DBC_CraftingData CurrentCraftingData;
    DBC_CraftingAnimData CurrentCraftingAnimData; 

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        IsTouchAnim = false;
        CurrentCraftingData = null;
        CurrentCraftingAnimData = null;
    }

    /// <summary>
    /// Craft path: the animation name and skin come from the craft row; when CDCraftingDetail holds
    /// a crafting item id, the per-item animation row is loaded and fills in an empty name or skin.
    /// </summary>
    public void ShowCraftingLoadingWindow(DBC_CraftingData dbcCraftingData)
    {
        if (dbcCraftingData == null) {
            RsDebug.LogError("RsUIWindowCraftingLoading.ShowCraftingLoadingWindow() dbcCraftingData is Null!");
            return;
        }

        IsTouchAnim = true;
        CurrentCraftingData = dbcCraftingData;

        SetContext(CDCraftingLoading.Get);
        CDCraftingLoading.Get.SetCraftingLoadingWindow(dbcCraftingData, m_MainGetItemSlot);
        RsUIMode.Begin(eRsUIMode.Craft_Loading);

        AnimTime = dbcCraftingData.AnimTime;
        IsComplete = false;
        IsProcessEnd = false;
        IsCloseWindow = false;
        PercentValue = 0;

        string AnimName = dbcCraftingData.AnimName;
        string AttachedSkin = dbcCraftingData.AnimAttachedSkin;

        if (CDCraftingDetail.Get.CraftingItemId != 0)
        {
            DBC_CraftingAnimData CraftingAnimData = DBC_CraftingAnimData.GetData(CDCraftingDetail.Get.CraftingItemId, true);

            if (CraftingAnimData == null) 
            {
                RsDebug.LogError("RsUIWindowCraftingLoading.ShowCraftingLoadingWindow() DBC_CraftingAnimData.GetData({0}) is Null!", dbcCraftingData.CraftObjItemId);
                return;
            }

            CurrentCraftingAnimData = CraftingAnimData;

            // Compared with string.Empty, so a null name or skin is passed on unchanged.
            if (AnimName == string.Empty) {
                AnimName = CraftingAnimData.AnimName;
            }

            if (AttachedSkin == string.Empty) {
                AttachedSkin = CraftingAnimData.AnimAttachedSkin;
            }            
        }

        SetCharInfo(AnimName, AttachedSkin);
    }

    public void ShowZoneOpenLoadingWindow(DBC_ZoneList dbcZoneList)
    {
        if (dbcZoneList == null) {
            RsDebug.LogError("RsUIWindowCraftingLoading.ShowZoneOpenLoadingWindow() dbcZoneList is Null!");
            return;
        }

        SetContext(CDCraftingLoading.Get);
        CDCraftingLoading.Get.SetZoneOpenLoadingWindow(dbcZoneList, m_MainGetItemSlot);
        RsUIMode.Begin(eRsUIMode.Craft_Loading);

        AnimTime = dbcZoneList.AnimTime;
        IsComplete = false;
        IsProcessEnd = false;
        IsCloseWindow = false;
        PercentValue = 0;

        SetCharInfo(dbcZoneList.AnimName, dbcZoneList.AnimAttachedSkin);
    }

    public void ShowDyeItemLoadingWindow(DBC_ItemData dbcItemdata)
    {
        if (dbcItemdata == null) {
            RsDebug.LogError("RsUIWindowCraftingLoading.ShowDyeLoadingWindow() dbcItemdata is Null!");
            return;
        }

        SetContext(CDCraftingLoading.Get);
        CDCraftingLoading.Get.SetDyeItemLoadingWindow(dbcItemdata, m_MainGetItemSlot);
        RsUIMode.Begin(eRsUIMode.Craft_Loading);

        AnimTime = DyeAnimTime;
        IsComplete = false;
        IsProcessEnd = false;
        IsCloseWindow = false;
        PercentValue = 0;

        SetCharInfo(DyeAnimName, DyeAnimAttachedSkin);
    }

    /// <summary>
    /// Has no effect without a CharacterHandler.
    /// </summary>
    public void SetCharInfo(string animName, string attachedSkin)
    {
        if (CharacterHandler != null) {
            CharacterHandler.SettingStartAnimInfo(animName, attachedSkin, RsSkelAnimControl.ePlayType.AutoSetting, true);
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        // Checked every frame; TouchAnimEvent ignores the click unless a craft is loading.
        if (Input.GetMouseButtonDown(0)) 
        {
            TouchAnimEvent();
        }

        if (!IsComplete) 
        {
            // Example: AnimTime 5 adds 20 per second and reaches the 98 cap after about 4.9
            // seconds; once IsProcessEnd is set, the value passes 100, is clamped to 100, is sent
            // one last time, and updates stop.
            PercentValue += (100f / AnimTime) * Time.smoothDeltaTime;
            if (!IsProcessEnd) 
            {
                PercentValue = Mathf.Min(PercentValue, 98);
            }
            
            if (PercentValue > 100) 
            {
                IsComplete = true;
                PercentValue = 100;
            }
            
            CDCraftingLoading.Get.SetPercentValue(PercentValue);
        }
    }

    /// <summary>
    /// Picks a random touch animation: from the craft row's list when that row names an animation,
    /// otherwise from the per-item animation row's list; an empty or missing list plays nothing.
    /// The skin falls back to the per-item row when it is empty.
    /// </summary>
    public void TouchAnimEvent()
    {
        if (IsTouchAnim && CurrentCraftingData != null) {

            string AnimName = CurrentCraftingData.AnimName;
            string AttachedSkin = CurrentCraftingData.AnimAttachedSkin;

            if (AttachedSkin == string.Empty && CurrentCraftingAnimData != null) {
                AttachedSkin = CurrentCraftingAnimData.AnimAttachedSkin;
            }
            if (!string.IsNullOrEmpty(AnimName))
            {
                if (CurrentCraftingData.TouchAnimNamesArray != null && CurrentCraftingData.TouchAnimNamesArray.Length > 0)
                {
                    AnimName = CurrentCraftingData.TouchAnimNamesArray[ZenteDex.Network.RsNetRandom.CreateRandomNumber(0, CurrentCraftingData.TouchAnimNamesArray.Length)];
                    SetCharInfo(AnimName, AttachedSkin);
                }
            }
            else 
            {
                if (CurrentCraftingAnimData != null && CurrentCraftingAnimData.TouchAnimNamesArray != null && CurrentCraftingAnimData.TouchAnimNamesArray.Length > 0)
                {
                    AnimName = CurrentCraftingAnimData.TouchAnimNamesArray[ZenteDex.Network.RsNetRandom.CreateRandomNumber(0, CurrentCraftingAnimData.TouchAnimNamesArray.Length)];
                    SetCharInfo(AnimName, AttachedSkin);
                }
            }
        }

    }
}
