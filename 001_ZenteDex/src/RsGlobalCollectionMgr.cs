/*
 * Creates a single persistent instance of this manager on first use and hands out its sprite
 * collections by kind.
 */
using ZenteDex;
using ZenteDex.Network;
using UnityEngine;

public class RsGlobalCollectionMgr : MonoBehaviour
{
    public enum eKind
    {
        Icon,
    }

    /// <summary>
    /// Set before the prefab load, so creation is attempted only once. If the load fails, Get keeps
    /// returning null without retrying.
    /// </summary>
    private static bool m_Instancing = false;

    private static RsGlobalCollectionMgr m_instance = null;
    public static RsGlobalCollectionMgr Get
    {
        get
        {
            if (m_instance == null && m_Instancing == false)
            {
                m_Instancing = true;
                GameObject obj = (GameObject)RsUtil.ResourcesLoad("Singleton/RsGlobalCollectionMgr", eBundleNameType.Singleton_Collection);
                if (obj == null)
                {
                    RsDebug.Log("RsGlobalCollectionMgr prefab is null");
                    return null;
                }
                GameObject instanceObj = (GameObject)Instantiate(obj);
                m_instance = instanceObj.GetComponent<RsGlobalCollectionMgr>();
                DontDestroyOnLoad(instanceObj);
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Assigned on the prefab, since instances are only created from the loaded prefab.
    /// </summary>
    public tk2dSpriteCollectionData IconCollectionData = null;

    /// <summary>
    /// Only Icon is mapped; any other value returns null.
    /// </summary>
    public tk2dSpriteCollectionData GetCollection(eKind kind)
    {
        switch (kind)
        {
            case eKind.Icon: return IconCollectionData;
        }

        return null;
    }
}
