using System.Collections.Generic;

/// <summary>
/// 패처 XML에서 읽은 에셋번들 파일 목록.
/// </summary>
public class AssetList : List<PatchInfo>
{
}
