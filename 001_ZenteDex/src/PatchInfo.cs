/// <summary>
/// 패치 파일 하나: 에셋번들 이름과 크기, 번들/압축 파일의 MD5.
/// </summary>
public class PatchInfo
{
    public string FileName;
    public long FileSize;
    public string ABMD5;
    public string LzmaMD5;
}
