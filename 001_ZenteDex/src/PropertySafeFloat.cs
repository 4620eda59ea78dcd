/*
 * Float property for EZData contexts whose value lives in a SafeFloat; GetValue and
 * IsValueDifferent read that wrapper, and SetValue stores into it before calling OnValueChanged.
 */
using System;
using UnityEngine;


public class PropertySafeFloat : EZData.Property<float>
{
    SafeFloat _SafeValue;

    public PropertySafeFloat()
    {
        _SafeValue = new SafeFloat();
    }

    public PropertySafeFloat(float value)
        : this()
    {
        _SafeValue.Set(value);
    }

    public override float GetValue()
    {
        return _SafeValue.Get();
    }

    protected override bool IsValueDifferent(float value)
    {
        return !_SafeValue.Get().Equals(value);
    }

    public override void SetValue(float value)
    {
        // Ignores a nested set fired by a change listener while this set is still running.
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
