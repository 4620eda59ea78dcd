/*
 * Popup for editing the profile's today message. On awake, the input's length cap is taken from
 * the server constant. Each show fills the input from the profile, or from a localized default
 * text when that is empty, then focuses it and refreshes the remaining-character label. The edit
 * button sends the input text as a request.
 */
using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using System;

public class RsUIWindowPopupEditMessage : RsUIWindow
{
    public UIInput m_Input;
    public UILabel m_MessageLengthLabel;
    
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (null != m_Input)
        {
            m_Input.characterLimit = RsServerConstants.Get.USER_GREETING_TEXT_MAX;
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetMessagePopup();
    }

    string sp = " ×÷!@#$%^&*()-_=+\\|[]{};':\",.<>/?`~☆♡♧♤※○●□■◇￡￥€¤¡¿《》";
    public void SetMessagePopup()
    {
        if (null != m_Input)
        {
            string Message = RsGlobalUserMgr.Get.MyData.Profile.TodayMessage;
            if (string.IsNullOrEmpty(Message))
            {
                // The default text becomes the input value, so it counts against the limit and is
                // sent as-is if edit is pressed without typing.
                m_Input.value = RsString.Get(Ref_UIString.Dsc_today_message);
            }
            else
            {
                m_Input.value = Message;
            }
            m_Input.UpdateLabel();
            m_Input.isSelected = true;
        }
        OnChange_EditMessage();
    }

    public void OnChange_EditMessage()
    {
        if (m_MessageLengthLabel != null && m_Input != null)
        {
            // Remaining characters are the server maximum minus the current length, clamped at 0;
            // a limit of 40 with 12 characters typed shows "28".
            int MessageLength = RsServerConstants.Get.USER_GREETING_TEXT_MAX - m_Input.value.Length;
            MessageLength = Math.Max(MessageLength, 0);
            m_MessageLengthLabel.text = MessageLength.ToString();
        }
    }

    public void OnButton_EditMessage()
    {
        if (null == m_Input)
        {
            RsDebug.LogError("RsUIWindowPopupEditMessage.UIInput is null!");
            return;
        }

        // No local check happens; the raw input value goes into the request.
        RsTask.Get.Request(RsRequest._Edit_TodayMessage(m_Input.value));
    }

    bool IsCheckAllowChar(string message)
    {
        RsDebug.Log(eRsDebug.ByIxvatec, "IsCheckAllowChar :" + message);
        for (int i = 0; i < message.Length; i++)
        {
            char o = message[i];
            int ch = Convert.ToInt32(o);

            if ((48 <= ch && ch <= 57) || (65 <= ch && ch <= 90) || (97 <= ch && ch <= 122))
            {
                continue;
            }

            if (44032 <= ch && ch <= 55215)
            {
                continue;
            }

            string checkstring = message[i].ToString();
            if (sp.Contains(checkstring))
            {
                continue;
            }

            RsDebug.Log(eRsDebug.ByIxvatec, "IsCheckAllowChar Fail word :" + checkstring);
            return false;
        }

        return true;
    }
}
