// Replaces the LZF compression class (namespace Lzf) the game uses for packets: the LZF format
// (literal runs of up to 32 bytes; back references of 3 to 264 bytes within 8 KB). Both methods
// return the bytes written, or 0 when the output buffer is too small or the input is corrupt.
using System;

namespace Lzf
{
    public class LZF
    {
        const int MaxOffset = 1 << 13, MaxMatch = 264, HashBits = 14;
        int[] table = new int[1 << HashBits];

        public int Compress(byte[] input, int inputLength, byte[] output, int outputLength)
        {
            Array.Clear(table, 0, table.Length);
            int ip = 0, op = 1, lit = 0;
            while (ip < inputLength)
            {
                int off = -1, len = 0;
                if (ip + 2 < inputLength)
                {
                    int h = (int)((uint)(input[ip] << 16 | input[ip + 1] << 8 | input[ip + 2]) * 2654435761u >> (32 - HashBits));
                    int r = table[h] - 1;
                    table[h] = ip + 1;
                    if (r >= 0 && ip - r - 1 < MaxOffset)
                    {
                        int max = Math.Min(MaxMatch, inputLength - ip);
                        while (len < max && input[r + len] == input[ip + len])
                            len++;
                        off = ip - r - 1;
                    }
                }
                if (len >= 3)
                {
                    if (lit > 0) output[op - lit - 1] = (byte)(lit - 1); else op--;
                    if (op + 4 > outputLength) return 0;
                    int l = len - 2;
                    output[op++] = (byte)((Math.Min(l, 7) << 5) | (off >> 8));
                    if (l >= 7) output[op++] = (byte)(l - 7);
                    output[op++] = (byte)off;
                    op++;
                    lit = 0;
                    ip += len;
                }
                else
                {
                    if (op >= outputLength) return 0;
                    output[op++] = input[ip++];
                    if (++lit == 32)
                    {
                        output[op - lit - 1] = 31;
                        lit = 0;
                        op++;
                    }
                }
            }
            if (lit > 0) output[op - lit - 1] = (byte)(lit - 1); else op--;
            return op;
        }

        public int Decompress(byte[] input, int inputLength, byte[] output, int outputLength)
        {
            int ip = 0, op = 0;
            while (ip < inputLength)
            {
                int ctrl = input[ip++];
                if (ctrl < 32)
                {
                    ctrl++;
                    if (op + ctrl > outputLength || ip + ctrl > inputLength) return 0;
                    Array.Copy(input, ip, output, op, ctrl);
                    ip += ctrl;
                    op += ctrl;
                    continue;
                }
                int len = ctrl >> 5;
                if (len == 7 && ip < inputLength) len += input[ip++];
                if (ip >= inputLength) return 0;
                int r = op - ((ctrl & 0x1f) << 8 | input[ip++]) - 1;
                len += 2;
                if (r < 0 || op + len > outputLength) return 0;
                while (len-- > 0)
                    output[op++] = output[r++];
            }
            return op;
        }
    }
}
