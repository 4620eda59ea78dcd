/// <summary>
/// Screenshot file format (RsGlobalLocalDBMgr).
/// </summary>
public enum F3DTextureFileFormat
{
    TextureFileFormat_2DPNG,
}
