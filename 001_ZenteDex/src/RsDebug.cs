/*
 * Routes game log messages to the Unity console through mask filters, and can raise a message box
 * that quits the application. Each Log, LogWarning and LogError overload adds its severity bit to
 * the caller's type and asks IsDraw whether the force mask or the base mask lets it through. If
 * so, it formats the message, writes it with an "RsDebug " prefix and passes the caller's original
 * type to ShowPopUp. Only Log calls without a context also append the text to LogDict and fire
 * OnAddConsoleLog. The masks are public static state shared by every caller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

public static partial class  RsDebug
{

    public delegate void _OnAddConsoleLog(string log);
    /// <summary>
    /// Called with each message printed by a Log call without a context; when null, no listener is
    /// called.
    /// </summary>
    public static _OnAddConsoleLog OnAddConsoleLog = null;

    /// <summary>
    /// Keys run 0, 1, 2 and on, because each entry's key is the count at the time it is added;
    /// entries are never removed here.
    /// </summary>
    public static Dictionary<int, string> LogDict = new Dictionary<int, string>();

	/// <summary>
	/// BaseMask에 포함될 eRsError는 로그가 출력되고 기본으로 출력될 eRsError는 ForceMask에 포함되어 있으므로
	/// 별도 처리 없이 BaseMask에서만 변경하도록 수정.
	/// </summary>
	public static eRsDebug m_BaseDrawMask = (eRsDebug)0;
	public static eRsDebug BaseDrawMask { get { return m_BaseDrawMask; } set { m_BaseDrawMask = value; } }
	/// <summary>
	/// A value written straight into this field before the ForceDrawMask property is first used is
	/// replaced by Critical|Error at that first use. The property setter runs that reset before
	/// storing, so a value set through the property stays.
	/// </summary>
	public static eRsDebug m_ForceDrawMask = eRsDebug.Error | eRsDebug.Critical;
	public static eRsDebug ForceDrawMask { get { InitForceDrawMask(); return m_ForceDrawMask; } set { InitForceDrawMask(); m_ForceDrawMask = value; } }

    /// <summary>
    /// Becomes true once the force mask has been reset. Setting it back to false makes the next use
    /// of the property reset the mask again.
    /// </summary>
    public static bool m_InitDrawMask = false;
    public static void InitForceDrawMask()
    {
        if (m_InitDrawMask == false)
        {
            m_ForceDrawMask = eRsDebug.Critical;
            m_ForceDrawMask |= eRsDebug.Error;

            m_InitDrawMask = true;
        }
    }
	/// <summary>
	/// 에러 체크하여 eRsError에서 선택된 에러 마스크는 강제로 로그에 찍게한다
	/// </summary>
	/// <returns>If is draw error is true, else false.</returns>
	/// <param name="checkError">Check error.</param>
	public static bool IsDraw(eRsDebug checkError)
	{
		// The force test passes when the type shares any bit with the force mask. The base test
		// below needs every bit of the type, including the severity bit the callers add, to be set
		// in the base mask.
		if ((ForceDrawMask & checkError) != 0 ) { return true; }
		if ((BaseDrawMask & checkError) == checkError) { return true; }

		return false;
	}

    public static void Log(string format, params object[] param)
    {
        RsDebug.Log(eRsDebug.UnDefine, format, param);
    }
	public static void Log(eRsDebug errType, string format, params object[] param)
    {
		// Normal is added here, so the base mask must contain Normal as well as the caller's bits
		// for a plain log to pass the base test.
		eRsDebug currentErrType = errType | eRsDebug.Normal;
		if (IsDraw(currentErrType))
        {
			// Like the other overloads, this one formats only when parameters are given, so braces in
			// a message without parameters are printed as they are.
			string strMsg = format;
			if (param != null && param.Length > 0)
			{
				strMsg = string.Format(format, param);
			}
			Debug.Log(string.Format("RsDebug {0}", strMsg));
			// The original errType is passed without the added Normal bit, so only PopUp bits in
			// the caller's own type can raise a popup.
			ShowPopUp(errType, strMsg, null);

            // Only this overload records to LogDict and calls the listener; the context overloads
            // print and may pop up but record nothing.
            LogDict.Add(LogDict.Count, strMsg);


            if (OnAddConsoleLog != null)
            {
                OnAddConsoleLog(strMsg);
            }
        }
    }

    public static void Log(UnityEngine.Object context, string format, params object[] param)
    {
        RsDebug.Log(eRsDebug.UnDefine, context, format, param);
    }
	public static void Log(eRsDebug errType, UnityEngine.Object context, string format, params object[] param)
    {
		eRsDebug currentErrType = errType | eRsDebug.Normal;
		if (IsDraw(currentErrType))
        {
			string strMsg = format;
			if (param != null && param.Length > 0)
			{
				strMsg = string.Format(format, param);
			}
			Debug.Log(string.Format("RsDebug {0}", strMsg), context);
			ShowPopUp(errType, strMsg, context);
        }
    }
    
    public static void LogWarning(string format, params object[] param)
    {
        RsDebug.LogWarning(eRsDebug.UnDefine, format, param);
    }
	public static void LogWarning(eRsDebug errType, string format, params object[] param)
    {
		// Warnings are filtered on the Warning bit instead of Normal.
		eRsDebug currentErrType = errType | eRsDebug.Warning;
		if (IsDraw(currentErrType))
        {
			string strMsg = format;
			if (param != null && param.Length > 0)
			{
				strMsg = string.Format(format, param);
			}
			Debug.LogWarning(string.Format("RsDebug {0}", strMsg));
			ShowPopUp(errType, strMsg, null);
        }
    }
    
    public static void LogWarning(UnityEngine.Object context, string format, params object[] param)
    {
        RsDebug.LogWarning(eRsDebug.UnDefine, context, format, param);
    }
	public static void LogWarning(eRsDebug errType, UnityEngine.Object context, string format, params object[] param)
    {
		eRsDebug currentErrType = errType | eRsDebug.Warning;
		if (IsDraw(currentErrType))
        {
			string strMsg = format;
			if (param != null && param.Length > 0)
			{
				strMsg = string.Format(format, param);
			}
			Debug.LogWarning(string.Format("RsDebug {0}", strMsg), context);
			ShowPopUp(errType, strMsg, context);
        }
    }


    public static void LogError(string format, params object[] param)
    {
        RsDebug.LogError(eRsDebug.UnDefine, format, param);
    }
	public static void LogError(eRsDebug errType, string format, params object[] param)
    {
		// With the default force mask, which contains Error, these calls pass IsDraw even when the
		// base mask is empty.
		eRsDebug currentErrType = errType | eRsDebug.Error;
		if (IsDraw(currentErrType))
        {
			string strMsg = format;
			if (param != null && param.Length > 0)
			{
				strMsg = string.Format(format, param);
			}
			Debug.LogError(string.Format("RsDebug {0}", strMsg));
			ShowPopUp(errType, strMsg, null);
        }
    }

    public static void LogError(UnityEngine.Object context, string format, params object[] param)
    {
        RsDebug.LogError(eRsDebug.UnDefine, context, format, param);
    }
	public static void LogError(eRsDebug errType, UnityEngine.Object context, string format, params object[] param)
    {
		eRsDebug currentErrType = errType | eRsDebug.Error;
		if (IsDraw(currentErrType))
        {
			string strMsg = format;
			if (param != null && param.Length > 0)
			{
				strMsg = string.Format(format, param);
			}
			Debug.LogError(string.Format("RsDebug {0}", strMsg), context);
			ShowPopUp(errType, strMsg, context);
        }
    }

    /// <summary>
    /// 팝업은 playing 상태에서 Critical(QUIT), PopUp(s)만 표시된다
    /// </summary>
    /// <param name="errType">Error type.</param>
    /// <param name="printString">Print string.</param>
    /// <param name="context">Context.</param>
    public static void ShowPopUp(eRsDebug errType, string printString, UnityEngine.Object context)
    {
		// Needs play mode and every PopUp bit in errType; outside play mode nothing is shown.
		if (Application.isPlaying && (errType & eRsDebug.PopUp) == eRsDebug.PopUp)
        {
			string str = string.Empty;
            if (context != null)
            {
                str += string.Format("[{0}]:",context.name);
            }

            if (printString != null)
            {
				// After the optional "[name]:" prefix taken from the context object, messages
				// longer than 256 characters are cut to their first 256.
				if (printString.Length > 256)
                {
					str += printString.Substring(0, 256);
                }
                else
                {
                    str += printString;
                }
            }

			// Res_CriticalPopUp handles the answer, so confirming any such popup quits the
			// application.
			RsString.MsgBoxOk(str, Res_CriticalPopUp);
        }
    }

	public static void Res_CriticalPopUp(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch (result)
		{
			// Any other result does nothing, and the game keeps running.
			case Type_MessageBoxResult.ZenteDexButtonOk:
				RsUtil.ApplicationQuit();
				break;
		}
	}



    /// <summary>
    /// Writes one warning for each enum member whose bits are all set in a mask. A member whose
    /// value is zero is always listed.
    /// </summary>
    public static void OutputCurrentMask()
    {
        var v = System.Enum.GetValues(typeof(eRsDebug)) as eRsDebug[];
        for (int i = 0; i < v.Length; i++)
        {
            if ((m_BaseDrawMask & v[i]) == v[i])
            {
                Debug.LogWarning(string.Format("BaseDrawMask = {0}",v[i]));
            }
        }

        for (int i = 0; i < v.Length; i++)
        {
            if ((m_ForceDrawMask & v[i]) == v[i])
            {
                Debug.LogWarning(string.Format("ForceDrawMask = {0}",v[i]));
            }
        }
    }
}
