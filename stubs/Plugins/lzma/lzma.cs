// Replaces the native lzma plug-in's buffer decompression with the SharpCompress package's LZMA
// decoder. With a header the input is a .lzma file: 5 property bytes, the 8-byte unpacked size, then
// the data; without one, the properties and data, of knownSize unpacked bytes. 0 means success.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

public static class lzma
{
    public static int decompressBuffer(byte[] inBuffer, ref byte[] outBuffer, bool hasHeader, int knownSize)
    {
        try
        {
            byte[] properties = new byte[5];
            Array.Copy(inBuffer, properties, 5);
            int offset = hasHeader ? 13 : 5;
            long size = hasHeader ? BitConverter.ToInt64(inBuffer, 5) : knownSize;
            using (MemoryStream input = new MemoryStream(inBuffer, offset, inBuffer.Length - offset))
            using (LzmaStream decoder = new LzmaStream(properties, input, input.Length, size))
            using (MemoryStream output = new MemoryStream())
            {
                decoder.CopyTo(output);
                outBuffer = output.ToArray();
            }
            return 0;
        }
        catch (Exception)
        {
            return 1;
        }
    }
}
