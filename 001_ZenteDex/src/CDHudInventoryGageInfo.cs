/// <summary>
/// Shows the player's held bag-slot count on the HUD, animating it toward a target and deriving a
/// slot count and fill percentage from the displayed value. SetValue and SetTargetValue defer to
/// the base class and refresh the derived info only when the base reports success. UpdateValue is
/// meant to be polled each frame: it moves DisplayValue from StartValue to TargetValue over half a
/// second and refreshes after every step. SettingInfo measures the count against the user's total
/// inventory slots, then updates the main-menu inventory tooltip at most once until SettingBegin
/// re-arms it.
/// </summary>
public class CDHudInventoryGageInfo : CDHudValue
{
    private readonly PropertySafeInt _privateCurrentInventorySlotCountProperty = new PropertySafeInt();

    public PropertySafeInt CurrentInventorySlotCountProperty
    {
        get { return _privateCurrentInventorySlotCountProperty; }
    }

    /// <summary>
    /// 보유 가방 칸
    /// </summary>
    public int CurrentInventorySlotCount
    {
        get { return CurrentInventorySlotCountProperty.GetValue(); }
        set { CurrentInventorySlotCountProperty.SetValue(value); }
    }

    private readonly PropertySafeInt _privateCurrentInventorySlotPercentProperty = new PropertySafeInt();

    public PropertySafeInt CurrentInventorySlotPercentProperty
    {
        get { return _privateCurrentInventorySlotPercentProperty; }
    }

    /// <summary>
    /// 보유 가방 칸의 퍼센트
    /// </summary>
    public int CurrentInventorySlotPercent
    {
        get { return CurrentInventorySlotPercentProperty.GetValue(); }
        set { CurrentInventorySlotPercentProperty.SetValue(value); }
    }

    public override string ToString()
    {
        return string.Format("Status = {0}, Display = {1}, Start = {2}, Target = {3}, ElapsedSeconds = {4} InvenCount = {5} InvenPercent = {6}"
                                            , Status, DisplayValue, StartValue, TargetValue, Target_ElapsedSeconds, CurrentInventorySlotCount, CurrentInventorySlotPercent);
    }

    /// <summary>
    /// Gates the tooltip update; SettingBegin sets it and SetInventoryTooltipSubState clears it
    /// after one call.
    /// </summary>
    private bool IsActionSubState = true;

    public override bool SetValue(long value)
    {
        if (base.SetValue(value))
        {
            SettingInfo();

            return true;
        }

        return false;
    }

    public override bool SetTargetValue(long value)
    {
        if (base.SetTargetValue(value))
        {
            SettingInfo();

            return true;
        }

        return false;
    }

    public override bool UpdateValue()
    {
        // Returns true only for frames still mid-animation; the final snap to the target returns
        // false.
        if (DisplayValue != TargetValue)
        {
            Target_ElapsedSeconds += UnityEngine.Time.deltaTime;
            if (Target_ElapsedSeconds < 0.5f)
            {
                const float deltaTime = 0.5f;
                float totalElapsedSeconds = UnityEngine.Mathf.Clamp01(Target_ElapsedSeconds / deltaTime);

                long amountOfFortune = TargetValue - StartValue;

                // Example: Start 10, Target 30, elapsed 0.25s gives a ratio of 0.5, so Display =
                // 10 + floor(20 * 0.5) = 20.
                DisplayValue = StartValue + (long)System.Math.Floor((double)amountOfFortune * totalElapsedSeconds);

                SettingInfo();

                return true;
            }
            else
            {
                // Once half a second has passed, the display lands exactly on the target.
                DisplayValue = TargetValue;

                SettingInfo();
            }
        }

        return false;
    }

    public override void SettingBegin()
    {
        base.SettingBegin();

        IsActionSubState = true;
    }

    public override void SettingEnd()
    {
        base.SettingEnd();
    }

    public void SettingInfo()
    {
        int InventoryCount = (int)DisplayValue;
        CurrentInventorySlotCount = InventoryCount;

        // Treated as zero when user data or inventory is missing, which sends the percent to 0
        // instead of dividing by zero.
        float TotalInventoryCount = (RsGlobalUserMgr.Get.MyData != null && RsGlobalUserMgr.Get.MyData.Inventory != null) ? RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotCount : 0;
        if (TotalInventoryCount > 0)
            CurrentInventorySlotPercent = (int)((float)CurrentInventorySlotCount / TotalInventoryCount * 100.0f);
        else
            CurrentInventorySlotPercent = 0;

        SetInventoryTooltipSubState();

    }

    public void SetInventoryTooltipSubState()
    {
        if (RsGlobalUserMgr.Get.MyData != null
            && RsGlobalUserMgr.Get.MyData.Inventory != null
            && IsActionSubState)
        {
            // Tells the menu whether the inventory type is LackInventory.
            RsUIMode.WindowMainMenu.InventoryTooltipSubState(RsGlobalUserMgr.Get.MyData.Inventory.EnoughtInventoryType == Type_EnoughInventory.LackInventory);

            IsActionSubState = false;
        }

    }
}
