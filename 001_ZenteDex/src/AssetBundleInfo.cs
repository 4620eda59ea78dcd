/// <summary>
/// 받은 패치의 정보: 마지막으로 받은 패치 목록. 버전 파일이 없으면 비워서 처음부터 다시 받게 한다.
/// </summary>
public class AssetBundleInfo
{
    public AssetList PatchList = new AssetList();

    public void ClearPatchData()
    {
        PatchList.Clear();
    }
}
