/*
 * Holds one profile image entry as EZData properties: a player ID, an image URL and a flag for an
 * invalid user. Each value is exposed twice, as the Property object for binding and as a plain
 * accessor that reads or writes through it. Clone builds a new instance and hands it, target
 * first, to RsNetFunction.CopyTo, the same helper and argument order CDProfile.SetByDB uses.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using EZData;

public class CDProfileImageSlot : EZData.Context, ICloneable
{
    private readonly Property<string>   _privatePlayerIDProperty    = new EZData.Property<string>();
    private readonly Property<string>   _privateProfileUrlProperty  = new EZData.Property<string>();
    /// <summary>
    /// Starts as false, so a new or cloned slot counts as a valid user until something sets the
    /// flag.
    /// </summary>
    private readonly Property<bool>     _privateIsInvalidUserProperty = new EZData.Property<bool>(false);

    public Property<string> PlayerIDProperty
    {
        get { return _privatePlayerIDProperty; }
    }

    public string   PlayerID
    {
        get
        {
            return PlayerIDProperty.GetValue();
        }
        set
        {
            PlayerIDProperty.SetValue(value);
        }
    }

    public Property<string> ProfileUrlProperty
    {
        get { return _privateProfileUrlProperty; }
    }

    public string   ProfileUrl
    {
        get
        {
            return ProfileUrlProperty.GetValue();
        }
        set
        {
            ProfileUrlProperty.SetValue(value);
        }
    }

    public Property<bool> IsInvalidUserProperty
    {
        get { return _privateIsInvalidUserProperty; }
    }

    public bool IsInvalidUser
    {
        get
        {
            return IsInvalidUserProperty.GetValue();
        }
        set
        {
            IsInvalidUserProperty.SetValue(value);
        }
    }

    public object   Clone()
    {
        // The new instance builds its own readonly property objects, so the clone never shares
        // Property instances with this slot.
        CDProfileImageSlot      slot = new CDProfileImageSlot();
        ZenteDex.Network.RsNetFunction.CopyTo(slot, this);
        return slot;
    }
}
