/*
 * Resolves localized text and message boxes for the game. The Get overloads cast a string-ID enum
 * to int, fetch the matching row from its data table, and pass the row's Name through
 * GetWithFormat. GetWithFormat runs string.Format with RsStringFormat as the format provider
 * whenever that singleton exists. RsStringFormat then receives every placeholder and applies
 * underscore-prefixed custom formats from DBC_StringFormat rows: Korean particle choice,
 * signed-number templates and the nickname. Anything else falls back to ordinary .NET formatting.
 * RsStringFormat can only be created once game data is instancing, because its constructor reads
 * every DBC_StringFormat row once and caches them.
 */
using ZenteDex.GameData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public static class RsString
{
    /// <summary>
    /// Gate checked by the table-backed Get overloads before they read a table; as written it
    /// returns true, so the lookup branch is the one that runs.
    /// </summary>
    public static bool IsAssetBundleLoadAfter { get { return true; } }

    /// <summary>
    /// Each MsgBox overload forwards its ID, callback and insert values unchanged to
    /// RsUIGlobalCommon.Get and returns the box it gives back.
    /// </summary>
    public static RsUIMessageBox MsgBox(Ref_MessageBox stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(stringID, ReceiveFun, insertStrings);
    }

    public static RsUIMessageBox MsgBox(Ref_GameString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(stringID, ReceiveFun, insertStrings);
    }

    public static RsUIMessageBox MsgBox(Ref_CmdResult stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(stringID, ReceiveFun, insertStrings);
    }
    
    public static RsUIMessageBox MsgBox(Ref_FreeBundleString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(stringID, ReceiveFun, insertStrings);
    }
    
    /// <summary>
    /// The _MsgBox overloads return the helper's IEnumerator instead of a box, so a caller can
    /// yield on it inside a coroutine; nothing here starts it.
    /// </summary>
    public static IEnumerator _MsgBox(Ref_GameString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get._MsgBox(stringID, ReceiveFun, insertStrings);
    }

    public static IEnumerator _MsgBox(Ref_CmdResult stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get._MsgBox(stringID, ReceiveFun, insertStrings);
    }

    public static IEnumerator _MsgBox(Ref_FreeBundleString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get._MsgBox(stringID, ReceiveFun, insertStrings);
    }
    

    public static string Get( Ref_MessageBox stringID, params object[] insertStrings)
    {
        try
        {
            if (IsAssetBundleLoadAfter)
            {
                // The enum value is used directly as the table key, so a member with no matching
                // row ID in DBC_MessageBox yields null.
                int intFileFromStrID = (int)stringID;

                DBC_MessageBox findStringData = DBC_MessageBox.GetData(intFileFromStrID, true);
                if (findStringData != null)
                    return GetWithFormat(findStringData, findStringData.Name, insertStrings);
            }
            else
            {
                RsDebug.LogError(string.Format("RsString.Get(Ref_GameString={0}) call before AssetBundleComplete !!!", stringID.ToString()));
            }
        }
        catch (Exception ex)
        {
            RsDebug.LogError(string.Format("RsString.Get(Ref_GameString={0}) Exception Message = {1} !!!", stringID.ToString(), ex.Message));
        }
        // A missing row or any exception ends here with null rather than an empty string, so
        // callers must null-check the result before using it.
        return null;
    }

    public static string Get(Ref_GameString stringID, params object[] insertStrings)
    {
        try
        {
            if (IsAssetBundleLoadAfter)
            {
                int intFileFromStrID = (int)stringID;
                
                DBC_GameString findStringData = DBC_GameString.GetData(intFileFromStrID, true);
                if (findStringData != null)
                    return GetWithFormat(findStringData, findStringData.Name, insertStrings);
            }
            else
            {
                RsDebug.LogError(string.Format("RsString.Get(Ref_GameString={0}) call before AssetBundleComplete !!!", stringID.ToString()));
            }
        }
        catch (Exception ex)
        {
            RsDebug.LogError(string.Format("RsString.Get(Ref_GameString={0}) Exception Message = {1} !!!", stringID.ToString(), ex.Message));
        }
        return null;
    }

    public static string Get(Ref_CmdResult stringID, params object[] insertStrings)
    {
        try
        {
            if (IsAssetBundleLoadAfter)
            {
                int intFileFromStrID = (int)stringID;

                // Ref_CmdResult는 RsString.Get.DBC_CmdResult.GetData 를 통해서만 획득 한다.
                DBC_CmdResult findStringData = DBC_CmdResult.GetData(intFileFromStrID, true);
                if (findStringData != null)
                    return GetWithFormat(findStringData, findStringData.Name, insertStrings);
            }
            else
            {
                RsDebug.LogError(string.Format("RsString.Get(Ref_CmdResult={0}) call before AssetBundleComplete !!!", stringID.ToString()));
            }
        }
        catch (Exception ex)
        {
            RsDebug.LogError(string.Format("RsString.Get(Ref_CmdResult={0}) Exception Message = {1} !!!", stringID.ToString(), ex.Message));
        }
        return null;
    }

    /// <summary>
    /// UI strings are returned raw: no insert values are taken and GetWithFormat is not applied, so
    /// braces in the table text stay exactly as written.
    /// </summary>
    public static string Get(Ref_UIString stringID)
    {
        try
        {
            if (IsAssetBundleLoadAfter)
            {
                int intFileFromStrID = (int)stringID;
                DBC_UIString findStringData = DBC_UIString.GetData(intFileFromStrID, true);
                if (findStringData != null)
                    return findStringData.Name;
            }
            else
            {
                RsDebug.LogError(string.Format("RsString.Get(Ref_UIString={0}) call before AssetBundleComplete !!!", stringID.ToString()));
            }
        }
        catch (Exception ex)
        {
            RsDebug.LogError(string.Format("RsString.Get(Ref_UIString={0}) Exception Message = {1} !!!", stringID.ToString(), ex.Message));
        }
        return null;
    }

    public static string Get(Ref_FreeBundleString stringID, params object[] insertStrings)
    {
        try
        {
            // Free-bundle strings come from RsFreeBundleDataManager rather than a DBC table, and
            // this overload does not check the asset-bundle gate.
            DBC_FreeBundleString stringData = RsFreeBundleDataManager.Get.GetStringData(stringID, false);
            if (stringData != null)
                return GetWithFormat(stringData, stringData.Name, insertStrings);

            // Reached only when the lookup returned null; the method logs the ID and returns null.
            RsDebug.LogError(string.Format("RsString.Get(Ref_FreeBundleString={0}) DBC_Ref_FreeBundleString find Failed !!!", 
                stringID.ToString()));
        }
        catch (Exception ex)
        {
            RsDebug.LogError(string.Format("RsString.Get(Ref_FreeBundleString={0}) Exception Message = {1} !!!", stringID.ToString(), ex.Message));
        }
        return null;
    }

    /// <summary>
    /// Six empty strings are passed so the text always goes through string.Format: escaped braces
    /// collapse and placeholders {0} to {5} become empty. For example, "HP {{{0}}}" becomes "HP
    /// {}". A {6} or higher index throws inside, which is logged, and the result is an empty
    /// string.
    /// </summary>
    public static string GetWithFormat(string text)
    {
        return RsString.GetWithFormat(null, text, "", "", "", "", "", "");
    }

    public static string GetWithFormat(object owner, string text, params object[] param)
    {
        try
        {
            // With no insert values the text is returned untouched, so literal braces and
            // placeholders such as "{0}" survive as written, unlike in the one-argument overload.
            if (param == null || param.Length <= 0)
            {
                return text;
            }
            else
            {
                // When the RsStringFormat singleton exists it becomes the format provider, and
                // string.Format hands each placeholder to its Format method. Before game data is
                // instancing it is null, and plain formatting applies.
                if(RsStringFormat.Get != null)
                    return string.Format(RsStringFormat.Get, text, param);
                else
                    return string.Format(text, param);
            }
        }
        catch (Exception ex)
        {
            // A placeholder index beyond the values or a malformed brace lands here. The insert
            // values are joined with trailing commas for the log, so (3, "a") logs "3,a,", and the
            // caller receives string.Empty.
            string strParam = string.Empty;
            if (param != null && param.Length > 0)
            {
                for (int nIndex = 0; nIndex < param.Length; nIndex++)
                {
                    strParam += param[nIndex];
                    strParam += ",";
                }
            }
            if (owner != null)
                RsDebug.LogError(string.Format("GetWithFormat Format Error!!! text=<{0}> params=<{1}> owner={2}!!! ex = {3}", text, strParam, owner.ToString(), ex));
            else
                RsDebug.LogError(string.Format("GetWithFormat Format Error!!! text=<{0}> params=<{1}> !!! ex = {2}", text, strParam, ex));
        }
        return string.Empty;
    }

    public static bool MsgBoxOk(string outputString, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(Type_MessageBoxKind.Ok, outputString, true, ReceiveFun, insertStrings) != null;
    }

    public static bool MsgBoxOkCancel(string outputString, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(Type_MessageBoxKind.OkCancel, outputString, true, ReceiveFun, insertStrings) != null;
    }

    public static bool Notice(string outputString, params object[] insertStrings)
    {
        return RsUIGlobalCommon.Get.MsgBox(Type_MessageBoxKind.None, outputString, true, null, insertStrings) != null;
    }
}

/// <summary>
/// A single lazily built instance acts as both provider and formatter, holding the custom format
/// rows keyed by name for use by Format.
/// </summary>
public class RsStringFormat : IFormatProvider, ICustomFormatter
{
	// singleton
    private static RsStringFormat m_instance = null;
    /// <summary>
    /// Keyed by the row's Enum with its leading underscore removed, so a row "_PM" is stored under
    /// "PM". This matches the pieces produced by splitting a format string on '_'.
    /// </summary>
    private Dictionary<string, DBC_StringFormat> mDBCStringFormatDic = new Dictionary<string, DBC_StringFormat>();
    /// <summary>
    /// Reused by every DefaultFormat call and cleared first, so a result never carries text from an
    /// earlier placeholder.
    /// </summary>
    private StringBuilder m_strBuilder = new StringBuilder(256);

    protected RsStringFormat()
    {
		// 아래 로딩은 DB 통신이 완료된 다음 실행해야 한다.
        List<DBC_StringFormat> dbc_StringFormatList = DBC_StringFormat.GetAll();
        if (dbc_StringFormatList != null)
        {
            mDBCStringFormatDic.Clear();
            // Dictionary.Add throws on a repeated key, so two rows with the same Enum make the
            // constructor throw and leave the singleton unset. Rows without the underscore prefix
            // are logged and skipped.
            foreach (DBC_StringFormat dbcStringFormat in dbc_StringFormatList)
            {
                if (dbcStringFormat.Enum.StartsWith("_"))
                    mDBCStringFormatDic.Add(dbcStringFormat.Enum.Remove(0, 1), dbcStringFormat);
                else
                    RsDebug.LogError(eRsDebug.Editor, "DBC_StringFormat format error = {0}", dbcStringFormat.Enum);
            }
        }
        else
        {
            RsDebug.LogError(eRsDebug.Editor, "DBC_StringFormat.GetAll() is null");
        }
    }

    public static RsStringFormat Get
    {
        get
        {
            // The instance is created only once RsGameDataMgr reports it is instancing; before
            // that, Get returns null and GetWithFormat formats without custom rules.
            if (m_instance == null)
                if (RsGameDataMgr.IsInstancing)
                    m_instance = new RsStringFormat();
            return m_instance;
        }
    }

    /// <summary>
    /// Dropping the instance makes the next Get rebuild the cache from the current DBC_StringFormat
    /// rows.
    /// </summary>
    public static void Clear()
    {
        m_instance = null;
    }
#region ICustomFormatter 구현
    public void Test()
    {

    }

    /// <summary>
    /// string.Format asks the provider for an ICustomFormatter, and returning this routes every
    /// placeholder through Format below. Any other requested type gets null, so default formatting
    /// applies to it.
    /// </summary>
    public object GetFormat(Type formatType)
    {
        if (formatType == typeof(ICustomFormatter))
        {
            return this;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Rebuilds the placeholder as "{0:fmt}" and formats it without a provider, so standard .NET
    /// format strings use the current culture. For example, fmt "D3" with arg 7 gives "007".
    /// </summary>
    public string DefaultFormat(string fmt, object arg)
    {
        string result = string.Empty;
        m_strBuilder.Remove(0, m_strBuilder.Length);
        m_strBuilder.Append("{0:");
        m_strBuilder.Append(fmt);
        m_strBuilder.Append("}");
        result = string.Format(m_strBuilder.ToString(), arg);
        return result;
    }

    public string Format(string fmt, object arg, IFormatProvider formatProvider)
    {
        try
        {
            // A placeholder with no format string, such as "{0}", reaches the else branch and
            // yields arg.ToString(), or an empty string for null.
            if (string.IsNullOrEmpty(fmt) == false)
            {
                string strResult = string.Empty;
                // Custom handling is tried first; if it declines, the same fmt goes to
                // DefaultFormat, so a standard spec such as "N0" still works.
                if (HandleCustomStringFormats(fmt, arg, ref strResult))
                {
                    return strResult;
                }
            }
            else
            {
                return arg != null ? arg.ToString() : string.Empty;
            }
        }
        catch (FormatException ex)
        {
            // Rewrapped so the message names the bad format string; GetWithFormat's catch then
            // logs it and returns an empty string.
            throw new FormatException(string.Format("The format of '{0}' is invalid.",fmt), ex);
        }
        return DefaultFormat(fmt, arg);
    }

    /// <summary>
    /// 해당 문자가 한글의 종성을 포함하고 있는지 체크한다.
    /// </summary>
    /// <param name="text"> 종성을 체크할 텍스트 </param>
    /// <returns> 0=없음 | 1~27=있음 | -1=종성체크불가 </returns>
    private int IsLastJongCode(string text)
    {
        // Expects non-empty text: an empty string makes the index -1 and throws. Only the last
        // UTF-16 unit is examined.
        char ch = text.ToCharArray()[text.Length - 1];
        int nCode = Convert.ToInt32(ch);

        // The Hangul syllables block starts at 44032 (U+AC00) with 28 final-consonant slots per
        // initial-vowel pair, so the offset modulo 28 is the final-consonant index. U+AC00 gives 0
        // (no final consonant) and U+AC01 gives 1.
        if (44032 <= nCode && nCode <= 55215)
        {
            uint nDelta = Convert.ToUInt32(ch - 44032);
            uint nJong = nDelta % 28;

            return (int)nJong;
        }
        else
        {
            return -1;
        }
    }

    private bool HandleCustomStringFormats(string fmt,object arg,ref string result)
    {
        // arg 오브젝트를 스트링화 시킨다.
        if (arg == null)
            return false;

        // Null args have already declined above; DefaultFormat then renders them as an empty
        // string.
        string str = arg.ToString();
        // Only format strings starting with '_' are custom, and they may chain several names. For
        // example, "_A_B" splits into "", "A", "B"; the empty piece is skipped, and A then B are
        // applied in order, each working on the previous result.
        if (fmt.StartsWith("_") == true)
        {
            string[] spliteFmt = fmt.Split('_');
            string resultTo = str;
            for (int i = 0; i < spliteFmt.Length; i++)
            {
                if (string.IsNullOrEmpty(spliteFmt[i]) == true)
                    continue;

                DBC_StringFormat formatData = null;

                // Names not found in the cache are ignored, and the text passes on unchanged.
                if (mDBCStringFormatDic.TryGetValue(spliteFmt[i], out formatData))
                {
                    if (formatData.IsJongCheck == true)
                    {
                        // 종성 체크
                        int isLastJong = IsLastJongCode(resultTo);

                        // Param0 is the particle form used after an open syllable and Param1 the
                        // form used after a final consonant. A last char that is not a Hangul
                        // syllable, such as a digit or Latin letter, leaves the text without this
                        // particle.
                        if (isLastJong == 0)
                        {
                            // 종성이 없다.
                            resultTo = string.Format("{0}{1}", resultTo, formatData.Param0);
                        }
                        else if (isLastJong > 0)
                        {
                            // 종성이 있다.
                            resultTo = string.Format("{0}{1}", resultTo, formatData.Param1);
                        }
                        else
                        {
                            // 종성 체크 불가.
                            continue;
                        }
                    }
                    else if (formatData.String_ID == Ref_StringFormat._PM
                        || formatData.String_ID == Ref_StringFormat._PMP
                        || formatData.String_ID == Ref_StringFormat._ICDC
                        || formatData.String_ID == Ref_StringFormat._ICDCP)
                    {
                        decimal nParseData;

                        // The current text must parse as a decimal. A non-negative value fills
                        // Param0, and a negative one fills Param1 with its absolute value, so "-5"
                        // formats Param1 with 5. Unparsable text makes the whole custom format
                        // decline, and DefaultFormat then gets the full fmt.
                        if (decimal.TryParse(resultTo, out nParseData))
                        {
                            if (nParseData >= 0)
                            {
                                resultTo = string.Format(formatData.Param0, nParseData);
                            }
                            else if (nParseData < 0)
                            {
                                resultTo = string.Format(formatData.Param1, -nParseData);
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (formatData.String_ID == Ref_StringFormat._NICK)
                    {
                        // The nickname replaces the argument text entirely: during the prologue it
                        // comes from RsPrologueMgr, otherwise from RsGlobalUserMgr's own profile
                        // data.
                        if (RsPrologueMgr.isPrologue)
                            resultTo = RsPrologueMgr.Get.NickName;
                        else
                            resultTo = RsGlobalUserMgr.Get.MyData.Profile.NickName;
                    }
                }
            }

            if (string.IsNullOrEmpty(resultTo) == false)
            {
                result = resultTo;
                return true;
            }
            else
            {
                // 포맷팅 대상에 문제가 생겨서 포맷팅이 실패하는 경우.
                // 다음줄에서 DefaultFormat을 호출하여 Exception이 발생할 수 있으므로 여기서 방어한다.
                return false;
            }
        }

        // A format string without the leading underscore declines at once, so DefaultFormat
        // handles it.
        return false;
    }
#endregion

}
