/*
 * Base for scene entry components. Each Awake bumps a static counter and records itself as
 * CurrentStart through a WeakReference, so the static does not keep it reachable. IsFirstStart
 * holds only while exactly one Awake has run, and OnStatusChanged is an empty override point.
 */
using UnityEngine;
using System;

public class RsStartBase : MonoBehaviour
{
    private static WeakReference m_CurrentStart = null;
    public static RsStartBase CurrentStart
    {
        get
        {
            if (m_CurrentStart != null && m_CurrentStart.Target != null)
                return m_CurrentStart.Target as RsStartBase;
            return null;
        }
        set
        {
            // A new WeakReference is made only when the target differs; the getter returns null
            // once the target has been collected.
            if(m_CurrentStart == null || m_CurrentStart.Target != value)
                m_CurrentStart = new WeakReference(value);
        }
    }

    public static int RsStartAwakeCount = 0;
    public static bool IsFirstStart
    {
        get
        {
            return (RsStartAwakeCount == 1) ? true : false;
        }
    }

    public virtual void Awake()
    {
        RsStartAwakeCount++;
        CurrentStart = this;
    }

    public virtual void OnStatusChanged(eRsGameStatus prevStatus, eRsGameStatus newStatus)
    { 
        
    }
}
