/*
 * Fills the talk window with a name, a message and as many replies as there are reply labels, then
 * places it at a UI world position and opens it. Each shown reply label i maps to the reply AI ID
 * at index i, which OnButton_Reply stores before closing. GetReplyState, GetReplyAIID and
 * SetReplyState let outside code poll the choice and reset the flag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NPC 말풍선 창. 도착 대사(TalkArrive)나 질문과 답 목록(TalkAsk)을 NPC 머리 위에 보여준다.
/// 답을 고르면(OnButton_Reply) 그 답의 다음 AI가 정해지고 ReplyState가 켜진다. NPC AI가 읽고 끈다.
/// </summary>
public class RsUIWindowNPCTalk : RsUIWindow
{
    public UILabel m_NameLabel;
    public UILabel m_TalkLabel;
    public UILabel[] m_ReplyLabels = new UILabel[0];
    public Transform m_PopupRoot;

    private List<int> m_ReplyAIIDs = new List<int>();
    private bool m_ReplyState = false;
    private int m_ReplyAIID = 0;

    public void TalkArrive(string npcName, RsNPCAIData aiData, Vector3 uiWorldPos)
    {
        // A null aiData shows an empty message with the given name.
        TalkArrive(npcName, (aiData != null) ? aiData.Move_ArriveText : string.Empty, uiWorldPos);
    }

    public void TalkArrive(string npcName, string message, Vector3 uiWorldPos)
    {
        SetTalk(npcName, message, null, null, uiWorldPos);
    }

    public void TalkAsk(string npcName, RsNPCAIData aiData, Vector3 uiWorldPos)
    {
        // Without data the ask is ignored, and the window keeps whatever it showed before.
        if (aiData == null)
            return;

        SetTalk(npcName, aiData.Talk_AskText, aiData.Talk_ReplyTextList, aiData.Talk_Reply_AI_Id_List, uiWorldPos);
    }

    private void SetTalk(string npcName, string message, List<string> replyTexts, List<int> replyAIIDs, Vector3 uiWorldPos)
    {
        // Each new talk clears the previous choice, so a reply from an earlier conversation is
        // never read.
        m_ReplyState = false;
        m_ReplyAIID = 0;
        m_ReplyAIIDs.Clear();
        if (replyAIIDs != null)
            m_ReplyAIIDs.AddRange(replyAIIDs);

        RsUtil.SetLabelText(m_NameLabel, npcName);
        RsUtil.SetLabelText(m_TalkLabel, message);
        for (int i = 0; i < m_ReplyLabels.Length; ++i)
        {
            // A reply shows only when both its text and its AI ID exist. For example, three texts
            // and two IDs show two replies.
            bool use = (replyTexts != null && i < replyTexts.Count && i < m_ReplyAIIDs.Count);
            if (m_ReplyLabels[i] == null)
                continue;
            RsUtil.SetActive(m_ReplyLabels[i].gameObject, use);
            if (use)
                RsUtil.SetLabelText(m_ReplyLabels[i], replyTexts[i]);
        }

        SetPosition(uiWorldPos);
        ShowWindow();
    }

    public void OnButton_Reply(int replyIndex)
    {
        // Out-of-range indices are ignored and leave the reply state unchanged.
        if (replyIndex < 0 || replyIndex >= m_ReplyAIIDs.Count)
            return;

        m_ReplyAIID = m_ReplyAIIDs[replyIndex];
        m_ReplyState = true;
        Close();
    }

    public bool GetReplyState()
    {
        return m_ReplyState;
    }

    public void SetReplyState(bool state)
    {
        m_ReplyState = state;
    }

    public int GetReplyAIID()
    {
        return m_ReplyAIID;
    }

    public void SetPosition(Vector3 uiWorldPos)
    {
        Transform target = (m_PopupRoot != null) ? m_PopupRoot : MyTransform;
        // Only x and y follow the target position, and the existing z keeps the popup's depth.
        target.position = new Vector3(uiWorldPos.x, uiWorldPos.y, target.position.z);
    }

    public void Close()
    {
        CloseWindow();
    }
}
