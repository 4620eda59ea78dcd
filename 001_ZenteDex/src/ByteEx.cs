/*
 * Writes ints, longs and single bytes to a stream using BitConverter's byte layout and reads them
 * back. Every read goes through ReadBytes. Reads must follow the same order and widths as the
 * writes, because the stream holds no markers between values.
 */
using System;
using System.IO;

/// <summary>
/// 스트림에 정수, 틱(long), 바이트를 리틀 엔디언 바이트로 쓰고 읽는 도우미.
/// </summary>
public static class ByteEx
{
    public static void WriteInt32(Stream stream, int value)
    {
        // BitConverter lays out the 4 bytes in the host's byte order, and ReadInt32 decodes them
        // with the same converter, so the two round-trip.
        byte[] bytes = BitConverter.GetBytes(value);
        stream.Write(bytes, 0, bytes.Length);
    }

    public static int ReadInt32(Stream stream)
    {
        return BitConverter.ToInt32(ReadBytes(stream, 4), 0);
    }

    public static void WriteBytes(Stream stream, long value)
    {
        byte[] bytes = BitConverter.GetBytes(value);
        stream.Write(bytes, 0, bytes.Length);
    }

    public static long ReadBytes(Stream stream)
    {
        return BitConverter.ToInt64(ReadBytes(stream, 8), 0);
    }

    public static byte[] ReadBytes(Stream stream, long count)
    {
        byte[] bytes = new byte[count];
        int offset = 0;
        // Stream.Read may return fewer bytes than asked for, so keep reading. A return of 0 means
        // the stream has ended, which throws instead of looping forever. A count of 0 returns an
        // empty array without reading.
        while (offset < count)
        {
            int read = stream.Read(bytes, offset, (int)(count - offset));
            if (read <= 0)
                throw new EndOfStreamException();
            offset += read;
        }
        return bytes;
    }

    public static void WriteByte(Stream stream, byte value)
    {
        stream.WriteByte(value);
    }

    public static byte ReadByte(Stream stream)
    {
        return ReadBytes(stream, 1)[0];
    }

    /// <summary>
    /// count 바이트를 읽고 그 첫 바이트를 돌려준다.
    /// </summary>
    public static byte ReadByte(Stream stream, int count)
    {
        // Math.Max guarantees at least one byte is read, so [0] always exists. For example, a
        // count of 0 or -3 still reads 1 byte.
        return ReadBytes(stream, Math.Max(1, count))[0];
    }
}
