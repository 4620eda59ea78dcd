/*
 * Balloon over a field object whose upgrade is in progress. SetUpgradeProgressInfo finds the
 * object by client key, reads the next-grade item's growth time and skip price, and fills the
 * labels. Each frame Update refreshes the progress bar, the remaining time and the prorated skip
 * price. Once the end time passes it calls FinishUpgrade. A click opens a pay-to-skip prompt. When
 * spawned from the pool, the balloon subscribes to global click and input events that close the
 * upgrade balloons once the user taps or drags elsewhere. It unsubscribes on despawn or destroy.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using UnityEngine;

public class RsUIUpgradeProgressFieldBalloon : RsUIFieldBalloon
{
    /// <summary>
    /// Total upgrade duration in seconds, used as the denominator for progress and price.
    /// </summary>
    public float GrowthTime;
    public DateTime EndTime;

    public UIProgressBar ProgressBar;
    public UILabel RemainTimeLabel;
    public UILabel ItemNameLabel;
    public UILabel PassPriceLabel;
    public UISprite PassPriceSprite;

    /// <summary>
    /// Stays CASH until SetUpgradeProgressInfo copies the next item's price type.
    /// </summary>
    private Ref_PriceType PassPriceType = Ref_PriceType.CASH;
    private int PassPriceValue;

    private CDFieldObject FieldObject;
    private Int64 FieldObject_ClientKey;
    private bool IsDone = false;

    private RsUIMessageBox MsgBox_CasyPayAsk;

    /// <summary>
    /// Prevents a second subscription when the pool spawns the same instance again without a
    /// despawn in between.
    /// </summary>
    private bool initEventFunc = false;

    public void SetUpgradeProgressInfo(Int64 UniqueKey)
    {
        CDFieldObject fieldObject = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectByClientKey(UniqueKey);
        if (fieldObject != null)
        {
            FieldObject_ClientKey = UniqueKey;
            FieldObject = fieldObject;

            var itemData = DBC_ItemData.GetData(fieldObject.Item_ID);
            if (itemData == null)
                return;

            // OOO (lv.OO) 업그래이드 제작 중...
            int nextUpgrageItemID = RsNetGameData.Get.GetNextGradeItemID(itemData.ItemGroupId, itemData.Grade + 1);
            // -1 means there is no next grade. The early returns leave the earlier timing and
            // price fields unchanged.
            if (nextUpgrageItemID == -1)
                return;

            DBC_ItemData nextItemData = DBC_ItemData.GetData(nextUpgrageItemID);
            if (nextItemData == null)
                return;

            EndTime = fieldObject.UpgradeTime;
            GrowthTime = nextItemData.GrowthTime;

            PassPriceValue = nextItemData.PassPriceValue;
            PassPriceType = nextItemData.PassPriceType;

            if (ItemNameLabel != null)
            {
                ItemNameLabel.text = nextItemData.Name;
            }

            if (PassPriceLabel != null)
            {
                PassPriceLabel.text = GetPassPrice().ToString();
            }

            if (PassPriceSprite != null)
            {
                var PriceTypeData = DBC_PriceType.GetData((int)PassPriceType);
                if (PriceTypeData != null)
                {
                    PassPriceSprite.spriteName = PriceTypeData.SmallIcon;
                }
            }
            
            // Reset so a reused balloon resumes its per-frame updates.
            IsDone = false;
        }
        else
        {
            RsDebug.LogError("RsUIUpgradeProgressFieldBalloon.SetUpgradeProgressInfo CDFieldObject is Null. ClientKey:{0}", UniqueKey);
        }
    }

    private int GetPassPrice()
    {
        TimeSpan remainTime = EndTime - RsTimeSystem.UtcNow;
        float remainSec = (float)remainTime.TotalSeconds;

        // The price is prorated by remaining time and rounded up. With value 100, growth 3600 and
        // 900 s left, the price is 25. With 10 s left it is 0.28, which rounds up to 1.
        float current_price = PassPriceValue * remainSec / GrowthTime;
        current_price = (int)Math.Ceiling(current_price);
        // The price is kept between 1 and the full price, so an end time in the past still costs 1
        // and extra time costs no more than PassPriceValue.
        current_price = Math.Max(1.0f, current_price);
        current_price = Math.Min(PassPriceValue, current_price);

        return (int)current_price;
    }

    void Update()
    {
        if (IsDone)
            return;

        // IsDone becomes true only if FinishUpgrade finds the controller. Until then this branch
        // runs again every frame.
        if (EndTime <= RsTimeSystem.UtcNow)
        {
            FinishUpgrade(FieldObject_ClientKey);
            return;
        }

        TimeSpan remainTime = EndTime - RsTimeSystem.UtcNow;

        // progress 현재 진행된 양
        if (ProgressBar != null)
        {
            // With 900 of 3600 s remaining, progress is 0.25 and the bar shows 0.75.
            float progress = (float)remainTime.TotalSeconds / GrowthTime;
            ProgressBar.value = (1.0f - progress);
        }

        // time 남은 시간
        if (RemainTimeLabel != null)
        {
            // Remaining seconds are truncated to a whole number before formatting.
            RemainTimeLabel.text = RsUtil.GetLabelTime((int)remainTime.TotalSeconds, false);
        }

        // 건너뛰기 가격 갱신
        if (PassPriceLabel != null)
        {
            PassPriceLabel.text = GetPassPrice().ToString();
        }
    }

    /// <summary>
    /// The parameter shadows the field of the same name. Update passes that field in.
    /// </summary>
    public void FinishUpgrade(Int64 FieldObject_ClientKey)
    {
        RsPlacementObject po = ObjectManager.instance.GetFurnitureByClientKey(FieldObject_ClientKey);
        if (po != null)
        {
            var upgradeCtrl = po.GetComponentInChildren<RsFieldActionCtrl>();
            if (upgradeCtrl != null)
            {
                upgradeCtrl.CheckFinishUpgrade();
                IsDone = true;
            }
            else
            {
                RsDebug.LogError("RsUIUpgradeProgressFieldBalloon.FinishUpgrade() RsPlacementObject RsFieldActionCtrl is Null.");
            }
        }
        else
        {
            RsDebug.LogError("RsUIUpgradeProgressFieldBalloon.FinishUpgrade() ObjectManager.instance.GetFurnitureByClientKey({0}) is Null.", FieldObject_ClientKey);
        }
    }

    public override void OnSpawned()
    {
        base.OnSpawned();

        if (initEventFunc == false)
        {
            UICamera.onClickEvent += OnClickEvent;

            RsInputManager.OnInputEvent += OnInputEvent;
            
            initEventFunc = true;
        }
    }

    public override void OnDespawned()
    {
        base.OnDespawned();

        if (initEventFunc == true)
        {
            RsInputManager.OnInputEvent -= OnInputEvent;
            UICamera.onClickEvent -= OnClickEvent;

            initEventFunc = false;
        }

        // Closes any open pay prompt, so it cannot act on a balloon that went back to the pool.
        if ((null != MsgBox_CasyPayAsk) && RsUIGlobalCommon.Get.IsHaveMsgBox(MsgBox_CasyPayAsk))
        {
            MsgBox_CasyPayAsk.CloseMsgBox();
            MsgBox_CasyPayAsk = null;
        }
    }

    public void OnDestroy()
    {
        // The same cleanup as despawn, for an instance destroyed while still spawned.
        if (initEventFunc == true)
        {
            RsInputManager.OnInputEvent -= OnInputEvent;
            UICamera.onClickEvent -= OnClickEvent;

            initEventFunc = false;
        }

        if ((null != MsgBox_CasyPayAsk) && RsUIGlobalCommon.Get.IsHaveMsgBox(MsgBox_CasyPayAsk))
        {
            MsgBox_CasyPayAsk.CloseMsgBox();
            MsgBox_CasyPayAsk = null;
        }
    }

    public override void OnClick()
    {
        // Clicks are ignored in edit mode.
        if (ObjectManager.instance.isEditMode)
            return;

        var findFieldObject = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectByClientKey(FieldObject_ClientKey);
        if (findFieldObject != null)
        {
            var priceTypeData = DBC_PriceType.GetData((int)PassPriceType);

            // The prompt receives PassPriceValue, the full skip price, together with the price
            // type's name.
            MsgBox_CasyPayAsk = RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, (msgBox, result) =>
            {
                // Cleared on any result, so a later despawn does not try to close a finished
                // prompt.
                MsgBox_CasyPayAsk = null;
                if (result == Type_MessageBoxResult.OK)
                {
                    // On OK, the balloon is refreshed and the upgrade result request is sent with
                    // true for the placed object's crafting type.
                    RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon(findFieldObject, true);

                    RsPlacementObject po = ObjectManager.instance.GetFurnitureByClientKey(FieldObject_ClientKey);
                    if (po != null)
                    {
                        var upgradeCtrl = po.GetComponentInChildren<RsFieldActionCtrl>();
                        if (upgradeCtrl != null)
                        {
                            RsUIMode.WindowItemUpgradeResult.Request_ItemUpgradeResult(po, upgradeCtrl.CraftingType, true);
                        }
                        else
                        {
                            RsDebug.LogError("RsUIUpgradeProgressFieldBalloon.OnClick() RsPlacementObject RsFieldActionCtrl is Null.");
                        }
                    }
                    else
                    {
                        RsDebug.LogError("RsUIUpgradeProgressFieldBalloon.OnClick() ObjectManager.instance.GetFurnitureByClientKey({0}) is Null.", FieldObject_ClientKey);
                    }
                }
            }, PassPriceValue, priceTypeData.Name);
        }

    }

    private void CloseBalllon()
    {
        if (RsUIPanelFieldBalloon.Get != null)
        {
            // Closes every upgrade progress balloon, then resets the upgrade object balloons with
            // true in edit mode or in a friend's home.
            RsUIPanelFieldBalloon.Get.CloseBalloonAll(Ref_BalloonIconType.UPGRADEPROGRESS);

            RsUIPanelFieldBalloon.Get.SettingUpgradeObjectBalloon(ObjectManager.instance.isEditMode || ObjectManager.instance.isFriendHome);
        }
    }

    public void OnClickEvent(GameObject go)
    {
        // A click anywhere outside this balloon's own hierarchy closes the balloons.
        var component = go.GetComponentInParent<RsUIUpgradeProgressFieldBalloon>();
        if (component != this)
        {
            CloseBalllon();
        }

    }

    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        bool close = false;

        // Any press or drag closes them.
        if (inputEvent == eRsInputEvent.OnDown)
        {
            close = true;
        }
        else if (inputEvent == eRsInputEvent.OnDragMove)
        {
            close = true;
        }
        else if (inputEvent == eRsInputEvent.OnDown_FieldDepthChecker)
        {
            // A field hit closes them unless it lands on this object itself, on an object without
            // context data, or on another object whose state has the UpgradeProgress flag.
            RsPlacementObject po = obj as RsPlacementObject;
            if (po == null)
            {
                close = true;
            }
            else
            {
                if (po.contextData != null && po.contextData.FieldObject_ClientKey != FieldObject.FieldObject_ClientKey)
                {
                    if ((po.contextData.FieldObjectState & eFieldObjectState.UpgradeProgress) != eFieldObjectState.UpgradeProgress)
                    {
                        close = true;
                    }
                }
            }
        }

        if (close == true)
            CloseBalllon();
    }
}
