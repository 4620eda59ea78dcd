/*
 * Holds a loaded Unity AssetBundle and a reference count that starts at one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class LoadedAssetBundle
{
    public AssetBundle m_AssetBundle;
    public int m_ReferencedCount;

    public LoadedAssetBundle(AssetBundle assetBundle)
    {
        m_AssetBundle = assetBundle;
        m_ReferencedCount = 1;
    }
}
