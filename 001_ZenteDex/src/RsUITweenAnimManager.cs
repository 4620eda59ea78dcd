/*
 * Holds button tween presets in a table keyed by name and serves them by button type name. Get
 * lazily builds a single persistent instance from a Resources prefab. If the prefab is missing, it
 * falls back to an empty object with no presets. Init copies the serialized ButtonDatas array into
 * the dictionary, and this must happen before lookups return anything. Quitting the application
 * blocks further creation, so Get can return null during shutdown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 버튼 트윈 연출 데이터(RsUITweenButtonData)를 버튼 종류 이름으로 찾아 주는 싱글톤.
/// 데이터는 "Singleton/RsUITweenAnimManager" 프리팹에 있고, 없으면 빈 관리자가 만들어진다.
/// </summary>
public class RsUITweenAnimManager : RsMonoSingleton
{
    private static RsUITweenAnimManager m_Instance = null;
    private static bool m_IsAllowMake = true;

    public static RsUITweenAnimManager Get
    {
        get
        {
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject prefab = Resources.Load("Singleton/RsUITweenAnimManager") as GameObject;
                GameObject go = (prefab != null) ? Instantiate(prefab) : new GameObject("RsUITweenAnimManager");

                m_Instance = go.GetComponent<RsUITweenAnimManager>();
                if (m_Instance == null)
                    m_Instance = go.AddComponent<RsUITweenAnimManager>();
                DontDestroyOnLoad(go);
            }
            return m_Instance;
        }
    }

    public static bool IsInstancing { get { return m_Instance != null; } }

    public RsUITweenButtonData[] ButtonDatas = new RsUITweenButtonData[0];

    private Dictionary<string, RsUITweenButtonData> m_ButtonDataDic = new Dictionary<string, RsUITweenButtonData>();

    public override bool Init()
    {
        m_ButtonDataDic.Clear();
        if (ButtonDatas != null)
        {
            foreach (RsUITweenButtonData data in ButtonDatas)
            {
                // Entries without a type name are skipped, and for a duplicate name the last entry
                // in the array is kept.
                if (data != null && !string.IsNullOrEmpty(data.buttonTypeName))
                    m_ButtonDataDic[data.buttonTypeName] = data;
            }
        }
        return true;
    }

    public RsUITweenButtonData GetButtonData(string buttonTypeName)
    {
        RsUITweenButtonData data = null;
        // Null or empty names and unregistered names all return null, so callers must null-check
        // the result.
        if (!string.IsNullOrEmpty(buttonTypeName))
            m_ButtonDataDic.TryGetValue(buttonTypeName, out data);
        return data;
    }

    void OnApplicationQuit()
    {
        m_IsAllowMake = false;
    }

    void OnDestroy()
    {
        // Only the registered instance clears the static reference, so a destroyed duplicate does
        // not orphan the live manager.
        if (m_Instance == this)
            m_Instance = null;
    }
}
