/*
 * Long property for EZData contexts backed by a SafeInt64; the value constructor stores without
 * raising OnValueChanged, while SetValue raises it only when the stored long differs.
 */
using System;
using UnityEngine;



public class PropertySafeInt64 : EZData.Property<long>
{
    SafeInt64 _SafeValue;

    public PropertySafeInt64()
    {
        _SafeValue = new SafeInt64();
    }

    public PropertySafeInt64(long value)
        : this()
    {
        _SafeValue.Set(value);
    }

    public override long GetValue()
    {
        return _SafeValue.Get();
    }

    protected override bool IsValueDifferent(long value)
    {
        return !_SafeValue.Get().Equals(value);
    }

    public override void SetValue(long value)
    {
        if (_changing)
            return;

        _changing = true;
        // Equal values leave the store and listeners untouched.
        bool flag = IsValueDifferent(value);

        if (flag)
        {
            _SafeValue.Set(value);
            OnValueChanged();
        }

        _changing = false;
    }
}
