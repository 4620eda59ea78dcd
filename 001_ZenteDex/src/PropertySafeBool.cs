/*
 * Bool property for EZData contexts that keeps its value in a SafeBoolean rather than base
 * storage; SetValue writes there and calls OnValueChanged when IsValueDifferent reports a change.
 */
using System;
using UnityEngine;

public class PropertySafeBool : EZData.Property<bool>
{
    SafeBoolean _SafeValue;

    public PropertySafeBool()
    {
        _SafeValue = new SafeBoolean();
    }

    public PropertySafeBool(bool value)
        : this()
    {
        _SafeValue.Set(value);
    }

    public override bool GetValue()
    {
        return _SafeValue.Get() > 0 ? true : false;
    }

    protected override bool IsValueDifferent(bool value)
    {
        return !_SafeValue.Get().Equals(value);
    }

    public override void SetValue(bool value)
    {
        // Re-entry guard: a set made from inside a change listener while this call is running
        // returns without effect.
        if (_changing)
            return;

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
