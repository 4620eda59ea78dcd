/*
 * Lazily creates one persistent sound manager, from a Resources prefab when one exists or as a
 * bare object otherwise. It maps each assigned AudioSource by its object name so PlaySound can
 * look a sound up by string and hand it to RsSoundMgr. Init must run before PlaySound finds
 * anything, because the lookup table starts empty. After the application quits, Get stops creating
 * instances and can return null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI 효과음(eRsUISound 이름)을 재생하는 싱글톤. 소리 프리팹은 "Singleton/RsUISoundManager" 프리팹의
/// UISounds에 eRsUISound 이름으로 들어 있고, 재생은 RsSoundMgr의 풀을 쓴다.
/// </summary>
public class RsUISoundManager : RsMonoSingleton
{
    private static RsUISoundManager m_Instance = null;
    private static bool m_IsAllowMake = true;

    public static RsUISoundManager Get
    {
        get
        {
            // Once OnApplicationQuit has cleared m_IsAllowMake, no new object is made, so callers
            // during shutdown receive null.
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject prefab = Resources.Load("Singleton/RsUISoundManager") as GameObject;
                GameObject go = (prefab != null) ? Instantiate(prefab) : new GameObject("RsUISoundManager");

                // The prefab may already carry the component, but the bare fallback object never
                // does, so AddComponent covers that case.
                m_Instance = go.GetComponent<RsUISoundManager>();
                if (m_Instance == null)
                    m_Instance = go.AddComponent<RsUISoundManager>();
                DontDestroyOnLoad(go);
            }
            return m_Instance;
        }
    }

    public static bool IsInstancing { get { return m_Instance != null; } }

    public AudioSource[] UISounds = new AudioSource[0];

    private Dictionary<string, AudioSource> m_SoundDic = new Dictionary<string, AudioSource>();

    public override bool Init()
    {
        m_SoundDic.Clear();
        if (UISounds != null)
        {
            foreach (AudioSource sound in UISounds)
            {
                if (sound != null)
                    m_SoundDic[sound.name] = sound;
            }
        }
        return true;
    }

    public void PlaySound(string soundTypeName)
    {
        AudioSource sound = null;
        // Null, empty or unregistered names play nothing and raise no error.
        if (string.IsNullOrEmpty(soundTypeName) || !m_SoundDic.TryGetValue(soundTypeName, out sound))
            return;

        RsSoundMgr.Get.Play(sound);
    }

    void OnApplicationQuit()
    {
        m_IsAllowMake = false;
    }

    void OnDestroy()
    {
        // Only the registered instance clears the static reference, so destroying a stray copy
        // leaves the live one in place.
        if (m_Instance == this)
            m_Instance = null;
    }
}
