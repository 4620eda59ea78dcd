/*
 * Int property for EZData contexts that stores its value in a SafeInt; SetValue compares with
 * Equals and only on a difference stores and calls OnValueChanged.
 */
using System;
using UnityEngine;




/// <summary>
/// SafeInt 형식을 갖는 Context 에서 관리 가능한 Property
/// </summary>
public class PropertySafeInt : EZData.Property<int>
{
    SafeInt _SafeValue;

    public PropertySafeInt()
    {
        _SafeValue = new SafeInt();
    }

    public PropertySafeInt(int value)
        : this()
    {
        _SafeValue.Set(value);
    }

    public override int GetValue()
    {
        return _SafeValue.Get();
    }

    protected override bool IsValueDifferent(int value)
    {
        return !_SafeValue.Get().Equals(value);
    }

    public override void SetValue(int value)
    {
        if (_changing)
            return;

        // Set before the compare so a listener that sets again is dropped, and reset after.
        _changing = true;
        bool flag = IsValueDifferent(value);

        if (flag)
        {
            _SafeValue.Set(value);
            OnValueChanged();
        }

        _changing = false;
    }
}
