using System.IO;
using System.Text;

/// <summary>
/// 스트림의 문자열: 바이트 길이(Int32) 뒤에 UTF-8 바이트.
/// </summary>
public static class StrEx
{
    public static string ReadString(Stream stream)
    {
        int length = ByteEx.ReadInt32(stream);
        if (length <= 0)
            return string.Empty;
        return Encoding.UTF8.GetString(ByteEx.ReadBytes(stream, length));
    }
}
