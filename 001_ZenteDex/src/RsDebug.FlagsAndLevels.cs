using System;
using System.Diagnostics;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;

using Debug = UnityEngine.Debug;

#if UNITY_EDITOR
using UnityEditor;
#endif

/**
@brief 디버그를 지원하는 클래스
*/
public static partial class RsDebug
{
    #region PARAMETERS

    #region Defines

    public static readonly UInt64 DefaultFlag = 0;
    public static readonly string DefaultFormat = string.Empty;

    #endregion

    #region Fields

    private static eRsDebug_Level m_Level = eRsDebug_Level.Level_Info;
    private static UInt64 m_Flags = DefaultFlag;
    private static readonly UInt64 m_ConstFlags = 0; // 릴리즈 모드에서 계속 활성화 상태로 유지하고 싶을때 여기에 추가합니다.

    #endregion

    #region Properies

    /**
    @brief 디버그 출력 레벨.
    @note 해당 레벨보다 낮은 레벨은 출력하지 않습니다.
    */
    public static eRsDebug_Level Level
    {
        get { return m_Level | eRsDebug_Level.Level_Error; }
        set { m_Level = value; }
    }

    #endregion

    #endregion


    #region METHODS

    /**
    @brief enums.txt에 정의되는 hex_flag를 문자열로 변환하여 반환합니다.
    @return 현재 활성화된 debug flag 문자열.
    */
    public static string GetFlags()
    {
        string debugStr = "MASK : 0\r\n";
        foreach (eRsDebug o in Enum.GetValues(typeof(eRsDebug)))
        {
            if (IsEnable((UInt32)o))
            {
                debugStr += o.ToString() + " : " + ((UInt32)o).ToString() + "\r\n";
            }
        }
        return debugStr;
    }

    /**
    @brief 비트 마스크(m_flags)에 해당하는 flag를 세팅한다.
    */
    public static void SetFlags(UInt64 flags)
    {
        m_Flags = flags;
    }

    /**
    @brief 문자열 파싱을 통하여 비트 마스크(m_flags)에 해당하는 flag를 세팅한다
    */
    public static void SetFlags(string flagsString)
    {
        string[] flagText = flagsString.Split(new char[] { ':' });
        UInt64 flag = Convert.ToUInt64(flagText[1].Trim());

        if (flag == 0)      // flag == 0 이면 mask다.
            Debug.LogError("Flag Set Error: " + flagsString);
        else
        {
            bool bEnable = true;
            if (!flagText[0].Equals(String.Empty))
                bEnable = Convert.ToBoolean(Convert.ToUInt16(flagText[0]));
            if (bEnable)
                Enable(flag);                               // Enable
            else
                Disable(flag);                              // Disable
        }
    }

    /**
    @brief 해당 flag를 활성화시킨다.
    */
    public static void Enable(eRsDebug flag)
    {
        m_Flags |= (UInt64)flag;
    }

    /**
    @brief 해당 flag를 활성화시킨다.
    */
    public static void Enable(UInt64 flag) { m_Flags |= flag; }              // 활성화 
    /**
    @brief 해당 요소를 토글(사용안함) 시킨다.
    */
    public static void toggle(eRsDebug  flag) { m_Flags ^= (UInt64)flag; }
    /**
    @brief 해당 요소를 토글(사용안함) 시킨다.
    */
    public static void toggle(UInt64 flag) { m_Flags ^= flag; }              // 토글 사용안함
    /**
    @brief 해당 flag를 비활성화시킨다.
    */
    public static void Disable(UInt64 flag) { m_Flags &= ~flag; }            // 비활성화 
    /**
    @brief 해당 flag를 비활성화시킨다.
    */
    public static void Disable(eRsDebug flag) { m_Flags &= ~(UInt64)flag; }
    /**
    @brief 해당 요소만 활성화 시킨다.
    */
    public static void all(UInt64 flag) { m_Flags = flag; }                  // 해당 정보들만 Debug
    /**
    @brief 해당 요소만 활성화 시킨다.
    */
    public static void all(eRsDebug flag) { m_Flags = (UInt32)flag; }

    /**
    @brief Flag 값을 리셋 하는 메소드
    */
    public static void ShowNone() { m_Flags = DefaultFlag; }
    /**
    @brief Flag 값을 모두 '참' 상태로 세팅 하는 메소드
    */
    public static void ShowAll() { m_Flags = UInt64.MaxValue; }

    /**
    @brief 해당 Flg 의 활성화 여부를 boolean으로 반환하는 메소드
    */
    public static bool IsEnable(UInt64 flag) { return (flag & m_Flags) > 0; }

    /**
    @brief 화면 디버그 출력을 지원하는 메소드.
    @note UnityEngine.Debug.LogException 함수로 대체합니다.
    */
    public static void Log(Exception exception)
    {
        Debug.LogException(exception);
    }

    /**
    @brief 디버그 출력 메소드
    @note 기능에 따른 레벨별 구별 코드
    */
    public static void Log(eRsDebug_Level level, string format, params object[] args)
    {
        if ((level - 1) >= m_Level)
            Log(eRsDebug.Common, format, args);
    }


    /**
    @brief 디버그 출력 메소드
    @note 기능에 따른 레벨별 구별 코드
    */
    public static void Log(eRsDebug_Level level, UnityEngine.Object context, string format, params object[] args)
    {
        if ((level - 1) >= m_Level)
            Log(eRsDebug.Common, context, format, args);
    }


    /**
    @brief 디버그 출력 메소드
    @note 기능에 따른 레벨별 구별 코드
    */
    public static void LogWarning(eRsDebug_Level level, string format, params object[] args)
    {
        if ((level - 1) >= m_Level)
            LogWarning(eRsDebug.Common, format, args);
    }

    /**
    @brief 디버그 출력 메소드
    @note 기능에 따른 레벨별 구별 코드
    */
    public static void LogWarning(eRsDebug_Level level, UnityEngine.Object context, string format, params object[] args)
    {
        if ((level - 1) >= m_Level)
            LogWarning(eRsDebug.Common, context, format, args);
    }

    /**
    @brief 디버그 출력 메소드
    @note 기능에 따른 레벨별 구별 코드
    */
    public static void LogError(eRsDebug_Level level, string format, params object[] args)
    {
            LogError(eRsDebug.Common, format, args);
    }

    /**
    @brief 디버그 출력 메소드
    @note 기능에 따른 레벨별 구별 코드
    */
    public static void LogError(eRsDebug_Level level, UnityEngine.Object context, string format, params object[] args)
    {
            LogError(eRsDebug.Common, context, format, args);
    }

    #endregion


    #region Level_Sub_Methods
    // 프로파일러 기능은(STOPWATCH) 에디트모드일때에만 사용하도록
    #if UNITY_EDITOR
    /**
    @brief 프로파일러를 사용하여 실행 시간을 측정하는 메소드(끝점)
    */
    public static void StopWatchEnd( Stopwatch watch , string desc )
    {
        double sw_end = watch.Elapsed.TotalSeconds;
        RsDebug.LogWarning( eRsDebug_Level.Level_Error , "{0} : {1:0.00000} Sec" , desc , sw_end );
    }

    /**
    @brief 프로파일러를 사용하여 실행 시간을 측정하는 메소드(시작점)
    */
    public static void StopWatchStart( Stopwatch watch )
    {
        watch.Reset();
        watch.Start();
    }

    /**
    @brief 프로파일러를 사용하여 실행 시간을 측정하는 메소드(끝점)
    */
    public static void StopWatchStop( Stopwatch watch )
    {
        watch.Stop();
    }

    /**
    @brief 프로파일러를 사용하여 실행 시간을 측정하는 메소드(시작점)
    */
    public static void CreateStopWatch()
    {
        m_stopWatch = new Stopwatch();
    }
    #endif
    #endregion

    #region Fields

    public static Stopwatch m_stopWatch = null;

    #endregion
};
