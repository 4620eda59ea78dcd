/*
 * Shows one or more notice lines as items scrolling across a clipped panel, one line at a time,
 * repeating until closed or until an optional end time passes. SetNotice splits the message into
 * non-empty lines and shows the window, and OnShowAfter starts the current line. Each frame,
 * OnUpdateUI recycles finished items. When an item reports ShowNextItem, it waits m_wait seconds
 * and starts the next line, wrapping to the first line and enabling the close button after the
 * last one. Hidden items wait in a queue and are reused before new copies of the template are
 * created.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowNoticeBar : RsUIWindow
{
    public float m_speed = 1.0f;
    public float m_wait = 3.0f;

    public UIPanel m_NoticeBarPanel;
    public UIButton m_NoticeBarCloseButton;
    public RsUINoticeBarItem m_NoticeBarItem;

    private List<string> m_NoticeList = new List<string>();
    private List<RsUINoticeBarItem> m_lives = new List<RsUINoticeBarItem>();
    private Queue<RsUINoticeBarItem> m_deads = new Queue<RsUINoticeBarItem>();

    private System.DateTime m_EndTime = RsTimeSystem.MaxValue;
    private float m_timer;
    private float m_panelWidth;
    private int m_count;

    private bool m_bAddNext;
    private bool m_hasSchedule;

    public void SetNotice(string msg, long endTime, bool hasSchedule)
    {
        m_hasSchedule = hasSchedule;
        // endTime is a Unix timestamp. Without a schedule the end time is MaxValue, and the
        // schedule check in OnUpdateUI is skipped anyway.
        m_EndTime = hasSchedule ? RsUtil.UnixTimeStampToDateTime(endTime) : RsTimeSystem.MaxValue;
        SetNoticeText(msg);
    }

    public void SetNotice(string msg)
    {
        m_hasSchedule = false;
        m_EndTime = RsTimeSystem.MaxValue;
        SetNoticeText(msg);
    }

    /// <summary>
    /// A backslash followed by n in the text becomes a real newline before splitting, and empty
    /// segments are dropped. A null or empty message, or one with no non-empty lines, leaves the
    /// list empty and returns without showing the window.
    /// </summary>
    private void SetNoticeText(string msg)
    {
        m_NoticeList.Clear();

        if (string.IsNullOrEmpty(msg)) return;

        msg = msg.Replace("\\n", "\n");
        string[] texts = msg.Split('\n');
        foreach (string str in texts)
        {
            if (string.IsNullOrEmpty(str)) continue;
            m_NoticeList.Add(str);
        }

        if (m_NoticeList.Count <= 0) return;

        m_count = 0;
        m_NoticeBarCloseButton.isEnabled = false;

        ShowWindow(this);
    }

    /// <summary>
    /// Indexes outside the list are ignored. Reuses a queued item when there is one, otherwise
    /// clones the template under the panel, then starts it with the panel width and speed and adds
    /// it to the live list.
    /// </summary>
    private void SetNoticeText(int count)
    {
        if (count < 0 || m_NoticeList.Count <= count) return;

        RsUINoticeBarItem item = null;
        if (0 < m_deads.Count)
        {
            item = m_deads.Dequeue();
        }
        else
        {
            GameObject go = NGUITools.AddChild(m_NoticeBarPanel.gameObject, m_NoticeBarItem.gameObject);
            item = go.GetComponent<RsUINoticeBarItem>();
        }

        RsUtil.SetActive(item.gameObject, true);
        item.Init(m_panelWidth, m_speed);
        item.SetText(m_NoticeList[count]);
        m_lives.Add(item);
    }

    /// <summary>
    /// The panel's clip width is read once here. The template is hidden and queued as the first
    /// reusable item, so the first line shown reuses it.
    /// </summary>
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        m_panelWidth = m_NoticeBarPanel.baseClipRegion.z;
        RsUtil.SetActive(m_NoticeBarItem.gameObject, false);

        m_deads.Enqueue(m_NoticeBarItem);

        m_NoticeBarCloseButton.isEnabled = false;
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetNoticeText(m_count);
    }

    /// <summary>
    /// Every live item is hidden and queued for reuse, and any pending wait for the next line is
    /// cleared. m_count is kept, so a show without new text resumes at the same line.
    /// </summary>
    protected override void OnHideAfter()
    {
        foreach (RsUINoticeBarItem item in m_lives)
        {
            RsUtil.SetActive(item.gameObject, false);
            m_deads.Enqueue(item);
        }
        m_lives.Clear();

        m_bAddNext = false;
        m_timer = 0f;

        base.OnHideAfter();
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        if (m_hasSchedule && m_EndTime < RsTimeSystem.UtcNow)
        {
            CloseWindow(this);
            return;
        }

        // Walks the list backward so that RemoveAt does not skip items. Only the first
        // ShowNextItem item seen while no wait is pending starts the timer, and that item is
        // marked through DoneNextItem.
        for (int i = m_lives.Count - 1; 0 <= i; --i)
        {
            RsUINoticeBarItem item = m_lives[i];
            if (item.curState == RsUINoticeBarItem.State.Finish || item.curState == RsUINoticeBarItem.State.None)
            {
                RsUtil.SetActive(item.gameObject, false);
                m_deads.Enqueue(item);
                m_lives.RemoveAt(i);
            }
            else if (item.curState == RsUINoticeBarItem.State.ShowNextItem && !m_bAddNext)
            {
                m_timer = 0;
                m_bAddNext = true;
                item.DoneNextItem();
            }
        }

        // With three lines, after the third line signals, m_count goes from 2 to 3, wraps to 0 and
        // enables the close button, and the first line starts again.
        if (m_bAddNext)
        {
            m_timer += RealTime.deltaTime;
            if (m_wait <= m_timer)
            {
                m_count++;
                if (m_NoticeList.Count <= m_count)
                {
                    m_count = 0;
                    m_NoticeBarCloseButton.isEnabled = true;
                }

                SetNoticeText(m_count);
                m_bAddNext = false;
            }
        }
    }

    public void OnCloseButtonClick()
    {
        RsUIWindow.CloseWindow(this);
    }
}
