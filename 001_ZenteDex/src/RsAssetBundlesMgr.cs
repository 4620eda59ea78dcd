/*
 * Each local bundle is read once by name from persistentDataPath into a shared dictionary and
 * counted per load. UnloadAssetBundle lowers the count and frees the bundle only when it reaches
 * zero, while UnloadAll frees every bundle whatever its count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 로컬 에셋번들(패치로 받아 persistentDataPath에 둔 파일) 관리: 번들 이름으로 한 번 읽어 두고 참조 수를 센다.
/// 읽지 못한 번들도 빈 항목으로 남겨서 부르는 쪽이 확인하고 Unload한다.
/// </summary>
public static class RsAssetBundlesMgr
{
    public static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

    public static void LoadAssetBundle(string assetBundleName, bool isLoadingAssetBundleManifest)
    {
        LoadedAssetBundle loaded;
        // A name already held is not read again; only its count rises, so each load needs its own
        // unload.
        if (m_LoadedAssetBundles.TryGetValue(assetBundleName, out loaded))
        {
            loaded.m_ReferencedCount++;
            return;
        }

        // LoadFromFile gives null for an unreadable file, yet the entry is still added, so
        // unloading checks for null.
        AssetBundle bundle = AssetBundle.LoadFromFile(Application.persistentDataPath + "/" + assetBundleName);
        m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(bundle));
    }

    public static void UnloadAssetBundle(string assetBundleName)
    {
        LoadedAssetBundle loaded;
        if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out loaded))
            return;

        if (--loaded.m_ReferencedCount > 0)
            return;

        if (loaded.m_AssetBundle != null)
            loaded.m_AssetBundle.Unload(false);
        m_LoadedAssetBundles.Remove(assetBundleName);
    }

    public static void UnloadAll()
    {
        foreach (LoadedAssetBundle loaded in m_LoadedAssetBundles.Values)
        {
            if (loaded.m_AssetBundle != null)
                loaded.m_AssetBundle.Unload(false);
        }
        // The dictionary is cleared after the loop, since removing entries inside the foreach
        // would break its enumeration.
        m_LoadedAssetBundles.Clear();
    }
}
