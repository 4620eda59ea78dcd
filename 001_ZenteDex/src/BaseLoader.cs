using System.Collections;
using UnityEngine;

/// <summary>
/// 에셋번들 로더의 기초. Initialize는 읽어 둔 번들을 모두 내려서, 패치 뒤에 새 파일을 다시 읽게 한다.
/// </summary>
public class BaseLoader : MonoBehaviour
{
    protected IEnumerator Initialize()
    {
        RsAssetBundlesMgr.UnloadAll();
        yield return null;
    }
}
