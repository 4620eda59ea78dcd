using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// 사용자 설정
/// </summary>
public static class RsSettings
{
    private const string editorLanguageDefine_Key = "RsMenuLanguage.editorLanguageDefine";

#if UNITY_EDITOR
    public static RsLanguage.eDefine editorLanguageDefine
    {
        get { return (RsLanguage.eDefine)PlayerPrefs.GetInt(editorLanguageDefine_Key, 0); }
        set { PlayerPrefs.SetInt(editorLanguageDefine_Key, (int)value); }
    }
#endif

    private const string editorLog_BaseDrawMask_Key = "RsSettings.editorLog_BaseDrawMask";
    private static bool init_BaseDrawMask = false;
    private static eRsDebug current_BaseDrawMask;
    private const string editorLog_ForceDrawMask_Key = "RsSettings.editorLog_ForceDrawMask";
    private static bool init_ForceDrawMask = false;
    private static eRsDebug current_ForceDrawMask = eRsDebug.Error | eRsDebug.Critical;

#if UNITY_EDITOR
	public static eRsDebug editorLog_BaseDrawMask
	{
		get 
		{
			if (!init_BaseDrawMask)	//. 초기화를 한번만 한다.
            {
                current_BaseDrawMask = (eRsDebug)PlayerPrefs.GetInt(editorLog_BaseDrawMask_Key, 0);
                init_BaseDrawMask = true;
            }
			return current_BaseDrawMask; 
		}
		set
		{ 
			PlayerPrefs.SetInt(editorLog_BaseDrawMask_Key, (int)value);
			current_BaseDrawMask = value; 
		}
	}
    public static eRsDebug editorLog_ForceDrawMask
    {
        get
        {
            if (!init_ForceDrawMask)    //. 초기화를 한번만 한다.
            {
                current_ForceDrawMask = (eRsDebug)PlayerPrefs.GetInt(editorLog_ForceDrawMask_Key, 
                    (int)(eRsDebug.Error|eRsDebug.Critical));
                init_ForceDrawMask = true;
            }
            return current_ForceDrawMask;
        }
        set
        {
            PlayerPrefs.SetInt(editorLog_ForceDrawMask_Key, (int)value);
            current_ForceDrawMask = value;
        }
    }

    private const string editor_UI_LimitOption_Key = "RsSetting.editor_UI_LimitOption";
    static bool init_UI_LimitOption = false;
    static eRsUILimitOption current_UI_LimitOption;
    public static eRsUILimitOption editor_UI_LimitOption
    {
        get
        {
            if (!init_UI_LimitOption)
            {
                current_UI_LimitOption = (eRsUILimitOption)PlayerPrefs.GetInt(editor_UI_LimitOption_Key, 0);
                init_UI_LimitOption = true;
            }
            return current_UI_LimitOption;
        }
        set
        {
            PlayerPrefs.SetInt(editor_UI_LimitOption_Key, (int)value);
            current_UI_LimitOption = value;
        }
    }
#endif
}
