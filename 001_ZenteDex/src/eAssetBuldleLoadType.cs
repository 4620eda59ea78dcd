/// <summary>
/// Asset load source: a Resources prefab or a local bundle.
/// </summary>
public enum eAssetBuldleLoadType
{
    Resources_Prefab,
    Local_Bundle,
}
