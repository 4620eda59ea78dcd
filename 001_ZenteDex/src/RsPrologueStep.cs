/*
 * Serializable settings for one prologue step: which animation to play, which events advance to
 * the next step, and how long touch input stays blocked.
 */
using System;

[Serializable]
public class RsPrologueStep
{
    /// <summary>
    /// Flags, so a step can advance on animation end, on touch, or on both.
    /// </summary>
    [Flags]
    public enum eNextEvent
    {
        AnimationEnd = 0x0001,
        Touch = 0x0002,
    }

    public enum eTouchBlock
    {
        None,
        AnimationEnd,
        CustomTime
    }

    public RsPrologueAnim m_PrologueAnim;

    public string m_AnimName;

    [RsBitMaskAttribute(typeof(eNextEvent))]
    public eNextEvent m_NextType = eNextEvent.AnimationEnd;

    public eTouchBlock m_TouchBlockType;
    public float m_CustomTouchBlockTime;

    public bool HasNextEventFlag(eNextEvent nextFlag)
    {
        return RsUtil.HasBitFlag((int)m_NextType, (int)nextFlag);
    }

    public bool m_isLoading;
    public int m_NpcID = 3;
}
