using System;
using System.Collections.Generic;

/// <summary>
/// 모드에 속한 창 하나: 기본 표시 여부, 서브 상태, 그리고 위에 덮인 모드별로 기록한 이전 표시 상태.
/// </summary>
[Serializable]
public class RsUIModeWindowInfo
{
    public string WindowName;
    public eRsWindowType WindowType;
    public bool IsDefaultShow;
    public string CustomSubState;
    public string CustomSubStateByEndMode;

    [NonSerialized]
    private Dictionary<eRsUIMode, bool> m_PrevModeShow = new Dictionary<eRsUIMode, bool>();

    public void SetPrevModeShow(eRsUIMode coverMode, bool show)
    {
        if (m_PrevModeShow == null)
            m_PrevModeShow = new Dictionary<eRsUIMode, bool>();
        m_PrevModeShow[coverMode] = show;
    }

    public bool IsPrevModeShow(eRsUIMode coverMode)
    {
        bool show;
        return m_PrevModeShow != null && m_PrevModeShow.TryGetValue(coverMode, out show) && show;
    }

    public void ClearPrevModeShow()
    {
        if (m_PrevModeShow != null)
            m_PrevModeShow.Clear();
    }
}
