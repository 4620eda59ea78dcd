/*
 * Extends the animated HUD value for total experience, so whenever the shown total changes it also
 * derives the level, the experience gained within that level and the span of that level. Every
 * accepted SetValue or SetTargetValue and every animation step calls SettingInfo. SettingInfo
 * turns the total into these fields through the user level lookup and the level table.
 */
using UnityEngine;
using System;
using EZData;


public class CDHudLevelInfo : CDHudValue
{
	/// <summary>
	/// Level, in-level experience, level span and the max-level flag are each stored in an EZData
	/// Property that the matching accessor exposes.
	/// </summary>
	private readonly Property<long> _privateDisplayLevelProperty		= new Property<long>();
	public Property<long>			DisplayLevelProperty				{ get { return _privateDisplayLevelProperty; } }
	public long						DisplayLevel						{ get { return DisplayLevelProperty.GetValue(); } set { DisplayLevelProperty.SetValue(value); } }

	private readonly Property<long>	_privateDisplayCurExpProperty		= new Property<long>();
	public Property<long>			DisplayCurExpProperty				{ get { return _privateDisplayCurExpProperty; } }
	public long						DisplayCurExp						{ get { return DisplayCurExpProperty.GetValue(); } set { DisplayCurExpProperty.SetValue(value); } }

	private readonly Property<long>	_privateDisplayMaxExpProperty		= new Property<long>();
	public Property<long>			DisplayMaxExpProperty				{ get { return _privateDisplayMaxExpProperty; } }
	public long						DisplayMaxExp						{ get { return DisplayMaxExpProperty.GetValue(); } set { DisplayMaxExpProperty.SetValue(value); } }

	private readonly Property<bool>	_privateIsMaxLevelProperty			= new Property<bool>();
	public Property<bool>			IsMaxLevelProperty					{ get { return _privateIsMaxLevelProperty; } }
	public bool						IsMaxLevel							{ get { return IsMaxLevelProperty.GetValue(); } set { IsMaxLevelProperty.SetValue(value); } }

    public override string ToString()
    {
        return String.Format("Status = {0}, Level = {1}, Current = {2}, Start = {3}, Target = {4}, Display_Cur = {5}, Display_Max = {6}, ElapsedSeconds = {7}",
			Status,
			DisplayLevel,
            DisplayValue,
            StartValue,
            TargetValue,
			DisplayCurExp,
			DisplayMaxExp,
            Target_ElapsedSeconds);
    }

    public override bool SetValue(long value)
    {
        // Level fields are refreshed only when the base accepts the value: in NoChange for
        // SetValue, and outside it for SetTargetValue.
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
        // Uses the same interpolation as the base, with SettingInfo after each step so the level
        // fields follow the animated total. For example, start 100, target 200 and 0.25 s elapsed
        // give a fraction of 0.5 and a display of 150.
        if (DisplayValue != TargetValue)
        {
            Target_ElapsedSeconds += Time.deltaTime;

            if (Target_ElapsedSeconds < CDHudValue.ChangeSeconds)
            {
                float interpolation = Mathf.Clamp01(Target_ElapsedSeconds / CDHudValue.ChangeSeconds);

                long diff = TargetValue - StartValue;
                DisplayValue = StartValue + (long)Math.Floor((double)diff * interpolation);

                SettingInfo();

                return true;
            }
            else
            {
                // Past ChangeSeconds the total snaps to the target and false is returned, as in
                // the base.
                DisplayValue = TargetValue;

                SettingInfo();
            }
        }

        return false;
    }

	public void SettingInfo()
	{
        // The lookup takes an int, so the total is narrowed here.
        int DisplayValue = (int)this.DisplayValue;

        int curLevel = 0;
        int outExp = 0;

		RsNetGameData.Get.GetUserLevelInfoByExp(DisplayValue, 0, ref curLevel, ref outExp, null);
        // Below the max level, in-level progress is measured from this level's table UserExp. With
        // 100 for this level, 250 for the next and an outExp of 160, the bar shows 60 of 150.
        if (curLevel < RsNetGameData.Get.MaxUserLevel)
        {
            DisplayLevel = curLevel;

            ZenteDex.GameData.DBC_LevelTable data = ZenteDex.GameData.DBC_LevelTable.GetData(curLevel);
            // If the current level has no table row, the experience fields keep their previous
            // values.
            if (null != data)
            {
                ZenteDex.GameData.DBC_LevelTable nextData = ZenteDex.GameData.DBC_LevelTable.GetData(curLevel + 1);
                if (null != nextData)
                {
                    DisplayCurExp = (outExp - data.UserExp);
                    DisplayMaxExp = (nextData.UserExp - data.UserExp);
                    IsMaxLevel = false;
                }
                else
                {
                    // A missing next row is shown the same way as the max level.
                    DisplayCurExp = 0;
                    DisplayMaxExp = 0;
                    IsMaxLevel = true;
                }
            }
        }
		else
		{
            // At or above MaxUserLevel, the level is clamped to it and the bar is zeroed.
            DisplayLevel = RsNetGameData.Get.MaxUserLevel;
			DisplayCurExp = 0;
            DisplayMaxExp = 0;
            IsMaxLevel = true;
        }
	}
}
