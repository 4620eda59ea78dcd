/*
 * Static bridge to a Java notification class, called through AndroidJavaClass, which is created on
 * first use and then reused. Init restores the IDs registered by earlier sessions from PlayerPrefs
 * and queries the device's support for stacked and inbox-style notifications. It then sends the
 * activity class name and the style. Scheduling and cancelling keep a registered-ID set and save
 * it to PlayerPrefs after every change, which lets CancelAll reach notifications scheduled before
 * a restart.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TsUnityNotification
{
    static private string m_iconSmall = "app_icon";
    static private string m_iconLarge = "app_icon";

    static private bool m_enableSound = false;
    static private bool m_enableVibrate = false;

    static private bool m_isSupportedStackNotification = false;
    static private bool m_isSupportedInboxStyle = false;

    static public string iconSmall { get { return m_iconSmall; } set { m_iconSmall = value; } }
    static public string iconLarge { get { return m_iconLarge; } set { m_iconLarge = value; } }

    static public bool enableSound { get { return m_enableSound; } set { m_enableSound = value; } }
    static public bool enableVibrate { get { return m_enableVibrate; } set { m_enableVibrate = value; } }

    static public bool isSupportedStackNotification { get { return m_isSupportedStackNotification; } }
    static public bool isSupportedInboxStyle { get { return m_isSupportedInboxStyle; } }

    static public void Init()
    {
        // The register must be restored before any cancel, or CancelAll would miss IDs scheduled
        // in an earlier session.
        LoadNotification();

        m_isSupportedStackNotification = JavaClassCallStatic<bool>("IsSupportedStackNotification");            
        m_isSupportedInboxStyle = JavaClassCallStatic<bool>("IsSupportedInboxStyle");

        SetMainActivityClassName();
        SetStyle(iconLarge, iconSmall, enableVibrate, enableSound);
    }

    static public void SetMainActivityClassName()
    {
        JavaClassCallStatic("SetMainActivityClassName", m_MainActivityClassName);
    }

    static public void SetStyle(string iconL, string iconS, bool vibrate, bool sound)
    {
        // The flags are passed as ints: true is sent as 0 and false as 1.
        JavaClassCallStatic("SetStyle", iconL, iconS, vibrate ? 0 : 1, sound ? 0 : 1);
    }

    static public void SetNotification(int groupid, int id, long delaySeconds, string title, string message, string ticker)
    {
		// Delay is converted to milliseconds in long arithmetic, so 90 seconds becomes 90000.
		JavaClassCallStatic("SetNotification", groupid, id, delaySeconds*1000L, title, message, ticker);

        // Rescheduling an already registered ID sends the Java call but does not save the register
        // again.
        if ( !m_register.Contains(id) )
        {
            m_register.Add(id);
            SaveNotification();
        }
    }

    static public void CancelNotification(int id)
    {
        JavaClassCallStatic("CancelNotification", id);

        if ( m_register.Contains(id) )
        {
            m_register.Remove(id);
            SaveNotification();
        }
    }

    static public void CancelAll()
    {
        // Only IDs in the register are cancelled, one Java call per ID.
        foreach ( int  id in m_register )
        {
            JavaClassCallStatic("CancelNotification", id);
        }

        m_register.Clear();
        SaveNotification();
    }

    // internal
    static private string m_FullClassName = "com.toys.unitynotification.TsUnityNotification";
    static private string m_MainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";
    static private AndroidJavaClass m_javaclass = null;

    /// <summary>
    /// The Java class handle is created on the first call and cached for all later calls.
    /// </summary>
    static private void JavaClassCallStatic(string methodName, params object[] args)
    {
        if ( m_javaclass == null )
        {
            m_javaclass = new AndroidJavaClass(m_FullClassName);
        }

        if ( m_javaclass != null )
        {
            m_javaclass.CallStatic(methodName, args);
        }
    }

    static private T JavaClassCallStatic<T>(string methodName, params object[] args)
    {
        if ( m_javaclass == null )
        {
            m_javaclass = new AndroidJavaClass(m_FullClassName);
        }

        if ( m_javaclass != null )
        {
            return m_javaclass.CallStatic<T>(methodName, args);
        }

        return default(T);
    }

    #region register handling
    static string PREF_KEY_TsUnityNotification = "_PREF_KEY_TsUnityNotification_";
    static string PREF_SAPERATOR = "|";

    static private HashSet<int> m_register = new HashSet<int>();

    /// <summary>
    /// Writes the register as IDs joined by "|", so {1, 2, 5} is stored as "1|2|5" in HashSet
    /// order.
    /// </summary>
    static private void SaveNotification()
    {
        // An empty register deletes the key, so LoadNotification sees HasKey false.
        if ( m_register.Count <= 0 )
        {
            PlayerPrefs.DeleteKey(PREF_KEY_TsUnityNotification);
            return;
        }

        string data = string.Empty;

        foreach ( int item in m_register )
        {
            data += string.IsNullOrEmpty(data) ? item.ToString() : PREF_SAPERATOR + item.ToString();
        }

        PlayerPrefs.SetString(PREF_KEY_TsUnityNotification, data);
    }

    static private void LoadNotification()
    {
        if ( ! PlayerPrefs.HasKey(PREF_KEY_TsUnityNotification) )
        {
            m_register.Clear();
            return;
        }

        string data = PlayerPrefs.GetString(PREF_KEY_TsUnityNotification, string.Empty);

        // Splits on the first character of the separator; empty pieces are skipped.
        string[] list = data.Split(PREF_SAPERATOR[0]);

        foreach ( string item in list )
        {
            if ( string.IsNullOrEmpty(item) )
            {
                continue;
            }

            // A piece that does not parse as an int is logged and skipped, and the remaining IDs
            // still load.
            try
            {
                int id = Convert.ToInt32(item);
                if ( ! m_register.Contains(id) )
                {
                    m_register.Add(id);
                }
            }
            catch ( Exception e )
            {
                RsDebug.LogError("LoadNotification error.. parse {0}, error {1} ", item, e.Message);
            }
        }
    }
    #endregion register handling
}
