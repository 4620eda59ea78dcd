/*
 * Provides one persistent loader, built from the Singleton/RsLoadAsset prefab or, failing that, as
 * a bare GameObject, and reached through Instance. Once the application quits, Instance stops
 * creating objects, so late callers get null. GetAssetBundle loads a named bundle through
 * RsAssetBundlesMgr and takes one asset from it. buildinfo instantiates the RsBuildInfo prefab
 * once under this object and flags it for bundle loading.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Assets Bundle Load Class
/// </summary>
public class RsLoadAsset : BaseLoader
{
    private static RsLoadAsset m_Instance = null;

    public static bool IsInstancing { get { return (m_Instance != null) ? true : false; } }

    public static RsLoadAsset Instance
    {
        get
        {
            // Both branches mark the object DontDestroyOnLoad, so one instance survives scene
            // changes; when the prefab exists, its own component is reused.
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject go = RsUtil.PrefabToGameObject("Singleton/RsLoadAsset", eBundleNameType.None, false);

                if (go == null)
                {
                    go = new GameObject();
                    go.name = "RsLoadAsset";
                    go.AddComponent<RsLoadAsset>();
                    m_Instance = go.GetComponent<RsLoadAsset>();

                    DontDestroyOnLoad(go);
                }
                else
                {
                    m_Instance = go.GetComponent<RsLoadAsset>();
                    DontDestroyOnLoad(go);
                }
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Cleared only in OnApplicationQuit and never set back, so after quitting, Instance returns
    /// null instead of recreating the object during shutdown.
    /// </summary>
    private static bool m_IsAllowMake = true;

    public void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    /// <summary>
    /// Releases the static reference only when this is the current instance, so destroying a
    /// duplicate leaves it in place.
    /// </summary>
    public void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public enum eState
    {
        FullVersion = 0,
        Patch_NeedUpdate,
        Patch_Complete
    }

    [HideInInspector]
    public float fLoadTime;

    [HideInInspector]
    public float fUnLoadTime;


    [HideInInspector]
    public float LoadTime
    {
        set { fLoadTime = value; }
    }

    [HideInInspector]
    public float UnLoadTime
    {
        set { fUnLoadTime = value; }
    }

    private BuildInfo mbuildinfo;

    public BuildInfo buildinfo
    {
        get
        {
            // Cached after the first successful lookup; if the prefab or its BuildInfo component
            // is missing, every later access tries the load again.
            if (mbuildinfo == null)
            {
                GameObject buildinfoObja = (GameObject)Resources.Load("Prefabs/RsBuildInfo");

                if (buildinfoObja != null)
                {

                    GameObject realBuildInfo = (GameObject)GameObject.Instantiate(buildinfoObja);

                    if (realBuildInfo != null)
                    {
                        mbuildinfo = realBuildInfo.GetComponent<BuildInfo>();
                    }

                    realBuildInfo.transform.parent = this.transform;

                    if (mbuildinfo != null)
                    {
                        mbuildinfo.IsBundleLoad = true;
                    }

                }


            }

            return mbuildinfo;
        }
    }

    void Awake()
    {
    }

    /// <summary>
    /// Runs Initialize to completion inside this coroutine, so a caller yielding on Init waits for
    /// the whole setup.
    /// </summary>
    public System.Collections.IEnumerator Init()
    {
        yield return StartCoroutine(Initialize());
    }

    public UnityEngine.Object GetAssetBundle(string assetBundleName, string assetName)
    {
        LoadedAssetBundle loadedAssetBundle = null;

        // The lowercased name is used for the load, the dictionary lookup and the unload alike.
        assetBundleName = assetBundleName.ToLower();

        RsAssetBundlesMgr.LoadAssetBundle(assetBundleName, false);
        RsAssetBundlesMgr.m_LoadedAssetBundles.TryGetValue(assetBundleName, out loadedAssetBundle);

        UnityEngine.Object loadAsset = null;

        if (loadedAssetBundle != null && loadedAssetBundle.m_AssetBundle != null)
        {
            loadAsset = loadedAssetBundle.m_AssetBundle.LoadAsset(assetName);

            return loadAsset;
        }
        else
        {
            // When the bundle or its AssetBundle is missing, the entry is unloaded and null is
            // returned; a found bundle stays loaded after its asset is returned.
            RsAssetBundlesMgr.UnloadAssetBundle(assetBundleName);
        }

        return null;
    }

    private void _refresh_shader(GameObject go)
    {
        if (go == null)
            return;

        Renderer[] children = go.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < children.Length; ++i)
        {
            for (int j = 0; j < children[i].sharedMaterials.Length; ++j)
            {
                Material material = children[i].sharedMaterials[j];
                if (material != null && material.shader != null)
                {
                    string shaderName = material.shader.name;

                    // Looks up a shader with the same name and assigns it to the material, so
                    // every renderer's materials, inactive children included, are rebound by
                    // shader name.
                    Shader shader = Shader.Find(shaderName);

                    if (shader != null)
                    {
                        children[i].sharedMaterials[j].shader = shader;
                    }
                }
            }
        }
    }

}
