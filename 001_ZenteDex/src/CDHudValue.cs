using UnityEngine;
using System;
using EZData;


/// <summary>
/// The states move from NoChange to WaitResultObj on SettingBegin. They then go to ZeroResultObj on
/// SetTargetByOriginal, animate in Update, and finish in ForceUpdate, whose SetValue brings them back
/// to NoChange. SetValue works only in NoChange and ForceUpdate, and SetTargetValue only outside NoChange.
/// </summary>
public class CDHudValue : EZData.Context
{
	public delegate long _GetOrigianlValue();
	
	public _GetOrigianlValue GetOriginalValue;

    public const float ChangeSeconds = 0.5f;

    private eRsHudStatus mStatus = eRsHudStatus.NoChange;
	public eRsHudStatus Status 
	{
		get { return mStatus; }
		set { mStatus = value; }
	}

	protected float Target_ElapsedSeconds;
    protected long StartValue;
    protected long TargetValue;

	private readonly Property<long>		_privateDisplayValueProperty		= new Property<long>();
	public Property<long>				DisplayValueProperty				{ get { return _privateDisplayValueProperty; } }
	public long							DisplayValue						{ get { return DisplayValueProperty.GetValue(); } set { DisplayValueProperty.SetValue(value); } }
	
	public override string ToString()
	{
		return String.Format("Status = {0}, Display = {1}, Start = {2}, Target = {3}, ElapsedSeconds = {4}",
			Status,
			DisplayValue,
            StartValue,
            TargetValue,
            Target_ElapsedSeconds);
	}

    public virtual bool SetValue(long value)
    {
        if( Status == eRsHudStatus.NoChange || Status == eRsHudStatus.ForceUpdate )
        {
            // Snaps with no animation. Start, target and display are set equal, so UpdateValue
            // finds nothing to do; a forced update ends the change.
            Status = eRsHudStatus.NoChange;
            TargetValue = value;
			StartValue = value;
            DisplayValue = value;

            return true;
        }

        return false;
    }

    public virtual bool SetTargetValue(long value)
	{
        if( Status != eRsHudStatus.NoChange )
        {
            TargetValue = value;
            Target_ElapsedSeconds = 0.0f;
            // The animation restarts from the value currently shown, so a retarget in mid-tween
            // does not jump.
            StartValue = DisplayValue;

            return true;
        }

        return false;
    }

	public void SetTargetByOriginal()
	{
		if (Status == eRsHudStatus.WaitResultObj)
		{
			// This must come before SetTargetValue. Otherwise a counter still in WaitResultObj
			// would never reach the branch in Update that re-reads the source.
			Status = eRsHudStatus.ZeroResultObj;
		}
		SetTargetValue(GetOriginalValue());
	}

    public void Update()
    {
        if (Status == eRsHudStatus.WaitResultObj || Status == eRsHudStatus.HaveResultObj || Status == eRsHudStatus.ZeroResultObj)
        {
            bool isProgress = false;

            if (UpdateValue())
            {
                isProgress = true;
            }

            if (isProgress == false)
            {
                // Once the tween is finished, the source is re-read. A value that changed again
                // starts a new tween. A match ends the counter in ForceUpdate.
                if (Status == eRsHudStatus.ZeroResultObj)
                {
                    long data = GetOriginalValue();
                    if (DisplayValue != data)
                    {
                        SetTargetValue(data);
                    }
                    else
                    {
                        // The display already equals data; the forced SetValue ends the change.
                        Status = eRsHudStatus.ForceUpdate;
                        SetValue(data);
                    }
                }
			}
        }
	}

    public virtual bool UpdateValue()
    {
        if (DisplayValue != TargetValue)
        {
            Target_ElapsedSeconds += Time.deltaTime;

            if (Target_ElapsedSeconds < ChangeSeconds)
            {
                float interpolation = Mathf.Clamp01(Target_ElapsedSeconds / ChangeSeconds);

                long diff = TargetValue - StartValue;
                // The tween is linear over ChangeSeconds, rounded down. For example, with start
                // 100, target 200 and elapsed 0.25 s, the display shows 100 + floor(100 × 0.5) =
                // 150.
                DisplayValue = StartValue +(long)Math.Floor((double)diff * interpolation);
                return true;
            }
            else
            {
                // Once ChangeSeconds has passed, the display snaps to the target and false is
                // returned, which marks the tween finished.
                DisplayValue = TargetValue;
            }
		}

        return false;
    }

	public virtual void SettingBegin()
	{
        // A counter that is already mid-change is not reset.
        if (Status == eRsHudStatus.NoChange)
        {
            Status = eRsHudStatus.WaitResultObj;
        }
    }

	public virtual void SettingEnd()
	{
        if (Status == eRsHudStatus.WaitResultObj)
        {
            Status = eRsHudStatus.ForceUpdate;
            SetValue(GetOriginalValue());
        }
    }

    public void OnResultObjectIsZero()
	{
        if (Status == eRsHudStatus.HaveResultObj)
        {
            Status = eRsHudStatus.ZeroResultObj;
        }
        else if (Status == eRsHudStatus.NoChange)
		{
			// A NoChange counter has no tween to finish, so it snaps straight to the source.
			SetValue(GetOriginalValue());
		}
	}
}
