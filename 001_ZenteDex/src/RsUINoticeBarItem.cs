/*
 * Scrolls one line of notice text leftward across a panel of fixed width. The owner calls Init,
 * then SetText to start the flow. LateUpdate then advances a shared offset each frame and reports
 * through curState when the text has fully entered (ShowNextItem) and when it has fully left
 * (Finish). DoneNextItem acknowledges the first signal so that the item can go on to finish.
 */
using UnityEngine;

public class RsUINoticeBarItem : MonoBehaviour
{
    public UILabel m_NoticeBarTextLabel;

    public enum State
    {
        None,
        Flow,
        ShowNextItem,
        DoneNextItem,
        Finish,
    }

    public State curState
    {
        get { return m_state; }
    }

    float m_pos;
    float m_width;
    float m_panelWidth;
    State m_state = State.None;
    float m_speed = 1.0f;
    Transform m_tsm;


    public void Init(float panelWidth, float speed)
    {
        m_pos = 0;
        m_width = 0;
        m_speed = speed;
        m_panelWidth = panelWidth;
        m_state = State.None;

        UpdatePosition();
    }

    public void SetText(string txt)
    {
        RsUtil.SetLabelText(m_NoticeBarTextLabel, txt);

        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_tsm);
        // The extra 20 leaves a gap before the next item. Measuring uses m_tsm, so Awake must have
        // run before SetText.
        m_width = bounds.size.x + 20;
        m_pos = 0;

        m_state = State.Flow;

        UpdatePosition();
    }

    public void SetSpeed(float speed)
    {
        m_speed = speed;
    }

    public void DoneNextItem()
    {
        m_state = State.DoneNextItem;
    }

    private void Awake()
    {
        m_tsm = transform;
    }

    private void LateUpdate()
    {
        if (m_state == State.None || m_state == State.Finish)
            return;

        // Example at speed 1, which is 50 units per second: a text 200 wide in a 400 panel reaches
        // ShowNextItem after 4 seconds and Finish after 12, ending at x = -200.
        m_pos += (RealTime.deltaTime * m_speed * 50.0f);

        if (m_state != State.ShowNextItem)
        {
            // While the state is ShowNextItem no check runs, so the item keeps moving but cannot
            // finish until DoneNextItem is called.
            if (m_width <= m_pos && m_state != State.DoneNextItem)
            {
                m_state = State.ShowNextItem;
            }
            else if (m_width + m_panelWidth <= m_pos)
            {
                m_state = State.Finish;
            }
        }

        UpdatePosition();
    }

    void UpdatePosition()
    {
        Vector3 vec = m_tsm.localPosition;
        // An offset of 0 puts the text's left edge at the panel's right side.
        vec.x = (m_panelWidth - m_pos);

        m_tsm.localPosition = vec;
    }
}
