using System;
using UnityEngine;

/// <summary>
/// 빌드 설정("Prefabs/RsBuildInfo" 프리팹): 에셋을 Resources 프리팹으로 읽을지 로컬 번들로 읽을지,
/// 그리고 번들 종류마다 Resources 안의 폴더. 폴더가 정해지지 않은 번들은 번들 이름의 폴더를 쓴다.
/// </summary>
public class BuildInfo : MonoBehaviour
{
    [Serializable]
    public class BundlePath
    {
        public eBundleNameType BundleNameType;
        public string Path;
    }

    public eAssetBuldleLoadType CurrentAssetBundleLoadType = eAssetBuldleLoadType.Resources_Prefab;
    public bool IsBundleLoad = false;
    public BundlePath[] BundlePaths = new BundlePath[0];

    public string GetBundlePath(eBundleNameType bundleNameType)
    {
        foreach (BundlePath bundlePath in BundlePaths)
        {
            if (bundlePath != null && bundlePath.BundleNameType == bundleNameType)
                return bundlePath.Path;
        }
        return RsEnum.eBundleNameType_GetName(bundleNameType);
    }
}
