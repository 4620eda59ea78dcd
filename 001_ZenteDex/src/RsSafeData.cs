/*
 * Keeps values in two copies: the plain bytes and an XOR'd copy keyed by the bytes of a float
 * taken from time at each Set. SafeValue.Set stores the value, takes a new key and rebuilds the
 * XOR'd copy. Get rescans at most once per SafeValueTick.nowTick, which RsGlobalHeapValueTick
 * advances each frame. A scan compares the plain bytes with the decrypted copy, and a mismatch
 * sets IsHacked; from then on Get restores the value from the XOR'd copy and calls
 * Application.Quit. Each Safe* class binds a value type to a byte holder (HeapValue*) and an XOR
 * algorithm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



#region BitUtil
internal class BitUtil
{
    /// <summary>
    /// SWAR 에서 약간 변형한 버전
    /// http://chessprogramming.wikispaces.com/Population+Count
    /// http://stackoverflow.com/questions/109023/how-to-count-the-number-of-set-bits-in-a-32-bit-integer
    /// </summary>
    public static byte NumberOfSetBits(uint i)
    {
        // SWAR population count. The steps sum bits into 2-bit fields, then into 4-bit fields,
        // then into bytes, and the multiply gathers the byte sums into the top byte. Example with
        // 15: 15 - 5 = 10, then 2 + 2 = 4, then 4 * 0x01010101 >> 24 = 4.
        i = i - ((i >> 1) & 0x55555555);
        i = (i & 0x33333333) + ((i >> 2) & 0x33333333);
        return (byte)((((i + (i >> 4)) & 0x0F0F0F0F) * 0x01010101) >> 24);
    }

    public static int BitPattern(bool b)
    {
        return (b) ? 0x2AAAAAAA : 0x55555555;
    }
}

#endregion

#region EncryptionAlgorithm

internal class FloatEncryptionAlgorithm : EncryptionAlgorithm<float>
{
    public byte[] Decryption(byte[] encryptedVal, byte[] key)
    {
        // XOR is its own inverse, so decrypting is the same operation as encrypting with the same
        // key.
        return Encryption(encryptedVal, key);
    }
    public byte[] Encryption(byte[] encryptedVal, byte[] key)
    {
        // Uses only the first 4 bytes of each array, so both must hold at least 4.
        return BitConverter.GetBytes(BitConverter.ToUInt32(encryptedVal, 0) ^ BitConverter.ToUInt32(key, 0));

    }
    public float GetExpressionValue(byte[] value)
    {
        return BitConverter.ToSingle(value, 0);
    }
    public UInt32 ToEncryptionValue(float value)
    {
        return BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);
    }
    public byte NumberOfSetBits(byte[] value)
    {
        return BitUtil.NumberOfSetBits(BitConverter.ToUInt32(value, 0));
    }
}

internal class IntEncryptionAlgorithm : EncryptionAlgorithm<int>
{
    public byte[] Decryption(byte[] encryptedVal, byte[] key)
    {
        return Encryption(encryptedVal, key);
    }

    public byte[] Encryption(byte[] encryptedVal, byte[] key)
    {
        return BitConverter.GetBytes(BitConverter.ToUInt32(encryptedVal, 0) ^ BitConverter.ToUInt32(key, 0));
    }

    public int GetExpressionValue(byte[] value)
    {
        return BitConverter.ToInt32(value, 0);
    }
    public byte NumberOfSetBits(byte[] value)
    {
        return BitUtil.NumberOfSetBits(BitConverter.ToUInt32(value, 0));
    }

}

internal class Int64EncryptionAlgorithm : EncryptionAlgorithm<Int64>
{
    public byte[] Decryption(byte[] encryptedVal, byte[] key)
    {
        return Encryption(encryptedVal, key);
    }

    public byte[] Encryption(byte[] encryptedVal, byte[] key)
    {
        // The 4-byte float key is widened to double to produce 8 key bytes for the 64-bit XOR.
        // Decryption gets the same key because it calls this method.
        byte[] temp = BitConverter.GetBytes((double)BitConverter.ToSingle(key, 0));
        UInt64 u64key = BitConverter.ToUInt64(temp, 0);
        return BitConverter.GetBytes(BitConverter.ToUInt64(encryptedVal, 0) ^ u64key);
    }

    public Int64 GetExpressionValue(byte[] value)
    {
        return BitConverter.ToInt64(value, 0);
    }

    public byte NumberOfSetBits(byte[] value)
    {
        // Counts the low and high 4-byte halves separately and adds them, so the result is at most
        // 64.
        return (byte)(BitUtil.NumberOfSetBits(BitConverter.ToUInt32(value, 0)) + BitUtil.NumberOfSetBits(BitConverter.ToUInt32(value, 4)));
    }

}

internal class StringEncryptionAlgorithm : EncryptionAlgorithm<string>
{
    //한방에 계산 할 XOR 연산 사이즈
    private const int XORSize64 = 8;
    private const int XORSize32 = 4;

    //결과값 리턴. 
    private byte[] DescryptionTemp;
    /// <summary>
    /// Both result arrays belong to this algorithm instance and are reused on every call. SafeValue
    /// holds one static instance per type, so callers must copy or consume a result before the next
    /// call; the HeapValueString.Bytes setter and SequenceEqual both do.
    /// </summary>
    private byte[] EncryptionTemp;

    public byte[] Decryption(byte[] encryptedVal, byte[] key)
    {
        if (encryptedVal == null)
            return null;

        XORProcess(encryptedVal, key, ref DescryptionTemp);

        return DescryptionTemp;
    }

    public byte[] Encryption(byte[] encryptedVal, byte[] key)
    {
        if (encryptedVal == null)
            return null;

        XORProcess(encryptedVal, key, ref EncryptionTemp);

        return EncryptionTemp;
    }

    private void XORProcess(byte[] original, byte[] key, ref byte[] resultValue)
    {
        // Reallocated only when the length changes, so inputs of the same length reuse the same
        // buffer.
        if (resultValue == null || resultValue.Length != original.Length)
            resultValue = new byte[original.Length];

        // One float key yields both XOR keys: widened to double it gives 8 bytes, and the low 4
        // bytes of that double form the 32-bit key.
        byte[] tempKey = BitConverter.GetBytes((double)BitConverter.ToSingle(key, 0));
        //long값 OR 연산을 위한 XOR키
        UInt64 xorKey64 = BitConverter.ToUInt64(tempKey, 0);
        //int값 OR 연산을 위한 XOR키
        UInt32 xorKey32 = BitConverter.ToUInt32(tempKey, 0);

        // Example for 14 bytes (7 UTF-16 chars): bytes 0-7 are XOR'd with the 64-bit key, bytes
        // 8-11 with the 32-bit key, and bytes 12-13 are copied unchanged.
        for (int i = 0; i < original.Length; )
        {
            if (i + XORSize64 <= original.Length)
            {
                byte[] temp = BitConverter.GetBytes(BitConverter.ToUInt64(original, i) ^ xorKey64);
                temp.CopyTo(resultValue, i);

                i += XORSize64;
            }
            else if (i + XORSize32 <= original.Length)
            {
                byte[] temp = BitConverter.GetBytes(BitConverter.ToUInt32(original, i) ^ xorKey32);
                temp.CopyTo(resultValue, i);

                i += XORSize32;
            }
            else
            {
                resultValue[i] = original[i];
                ++i;
            }
        }
    }

    public string GetExpressionValue(byte[] value)
    {
        if (value == null)
            return null;
        // Encoding.Unicode is UTF-16 little-endian, matching HeapValueString.
        return System.Text.Encoding.Unicode.GetString(value);
    }
    public byte NumberOfSetBits(byte[] value)
    {
        return 0;
    }
}
#endregion

internal class HeapValueFloat : HeapValue<float>
{
    private byte[] _value = new byte[4];
    public float Value
    {
        set
        {
            BitConverter.GetBytes(value).CopyTo(_value, 0);
        }
        get
        {
            return BitConverter.ToSingle(_value, 0);
        }
    }
    /// <summary>
    /// Get returns the backing array itself, not a copy. Set copies into it, so a source longer
    /// than 4 bytes makes CopyTo throw, and a shorter one changes only the leading bytes.
    /// </summary>
    public byte[] Bytes
    {
        set
        {
            value.CopyTo(_value, 0);
        }
        get
        {
            return _value;
        }
    }
}

internal class HeapValueByte : HeapValue<byte>
{
    private byte _value = 0;
    public byte Value
    {
        set
        {
            _value = value;
        }
        get
        {
            return _value;
        }
    }
    /// <summary>
    /// Each get builds a new one-byte array. Set keeps only the first byte and throws on an empty
    /// array.
    /// </summary>
    public byte[] Bytes
    {
        set
        {
            _value = value[0];
        }
        get
        {
            return new byte[] { _value };
        }
    }
}
internal class HeapValueInt : HeapValue<int>
{
    private byte[] _value = new byte[4];
    public int Value
    {
        set
        {
            BitConverter.GetBytes(value).CopyTo(_value, 0);
        }
        get
        {
            return BitConverter.ToInt32(_value, 0);
        }
    }
    /// <summary>
    /// Same rules as HeapValueFloat.Bytes, with a 4-byte backing array.
    /// </summary>
    public byte[] Bytes
    {
        set
        {
            value.CopyTo(_value, 0);
        }
        get
        {
            return _value;
        }
    }
}
internal class HeapValueInt64 : HeapValue<Int64>
{
    private byte[] _value = new byte[8];
    public Int64 Value
    {
        set
        {
            BitConverter.GetBytes(value).CopyTo(_value, 0);
        }
        get
        {
            return BitConverter.ToInt64(_value, 0);
        }
    }
    /// <summary>
    /// Same rules as HeapValueFloat.Bytes, with an 8-byte backing array.
    /// </summary>
    public byte[] Bytes
    {
        set
        {
            value.CopyTo(_value, 0);
        }
        get
        {
            return _value;
        }
    }
}
internal class HeapValueString : HeapValue<string>
{
    private byte[] _value = null;
    public string Value
    {
        // Null stays null in both directions; any other string is kept as UTF-16 bytes.
        set
        {
            if (value != null)
                _value = System.Text.Encoding.Unicode.GetBytes(value);
            else
                _value = null;
        }
        get
        {
            if (_value != null)
                return System.Text.Encoding.Unicode.GetString(_value);
            return null;
        }
    }
    public byte[] Bytes
    {
        set
        {
            if (value == null)
                _value = null;
            else
            {
                // Reallocated only when the length differs, then filled by copying, so the
                // caller's array is never kept.
                if (_value == null || _value.Length != value.Length)
                    _value = new byte[value.Length];

                value.CopyTo(_value, 0);
            }
        }
        get
        {
            return _value;
        }
    }
}

internal class SafeFloat : SafeValue<float, float, HeapValueFloat, FloatEncryptionAlgorithm>
{
    public SafeFloat()
        : base()
    {

    }
    public SafeFloat(float startValue)
        : base()
    {
        Set(startValue);
    }
}
/// <summary>
/// Stored as the int 0 or 1 through the int machinery, so Get returns that int, not a bool.
/// </summary>
internal class SafeBoolean : SafeValue<bool, int, HeapValueInt, IntEncryptionAlgorithm>
{
    public SafeBoolean()
        : base()
    {

    }
    public SafeBoolean(bool startValue)  
    {
        Set(startValue);
    }
    
    public void Set(bool oValue)
    {
        base.Set(oValue == false ? 0 : 1);
    }
}

internal class SafeInt : SafeValue<int, int, HeapValueInt, IntEncryptionAlgorithm>
{
    public SafeInt()
        : base()
    {
    }
    public SafeInt(int startValue)
        : base()
    {
        Set(startValue);
    }
}
internal class SafeInt64 : SafeValue<Int64, Int64, HeapValueInt64, Int64EncryptionAlgorithm>
{
    public SafeInt64()
        : base()
    {
    }
    public SafeInt64(Int64 startValue)
        : base()
    {
        Set(startValue);
    }
}
internal class SafeString : SafeValue<string, string, HeapValueString, StringEncryptionAlgorithm>
{
    public SafeString()
        : base()
    {

    }
    public SafeString(string startValue)
        : base()
    {
        Set(startValue);
    }
}

internal class SafeBool_EqualityComparer : System.Collections.Generic.IEqualityComparer<SafeBoolean>
{
    internal static readonly SafeBool_EqualityComparer Instance = new SafeBool_EqualityComparer();

    /// <summary>
    /// Compares the stored ints through Get, so each call may run a scan. Both arguments must be
    /// non-null.
    /// </summary>
    public bool Equals(SafeBoolean x, SafeBoolean y)
    {
        return x.Get() == y.Get();
    }

    public int GetHashCode(SafeBoolean x)
    {
        return x.Get().GetHashCode();
    }
}
///////////////////////////////////////////////////////////////////////////

public class RsGlobalHeapValueTick : MonoBehaviour
{
    void Awake()
    {
        // Before this runs, nowTick stays -1 and Get caches nothing, scanning on every call.
        SafeValueTick.nowTick = 1;
    }

    void Update()
    {
        // One tick per frame, so repeated Get calls on one value within a frame reuse the first
        // call's result.
        ++SafeValueTick.nowTick;
    }
}

/// <summary>
/// Holds the plain copy in value and the XOR'd copy in encryped, keyed by the float in time. The
/// two must always decrypt to the same bytes, or Scan reports a mismatch.
/// </summary>
internal class SafeValue<ValueType, ProtectedType, HeapValueType, EncryptionType>
    where HeapValueType: HeapValue<ProtectedType>, new()
    where EncryptionType: EncryptionAlgorithm<ProtectedType>, new()
{
    /// <summary>
    /// 실제 값이 들어가는 변수
    /// </summary>
    public HeapValueType value;

    /// <summary>
    ///  암호화 값이 들어갈 변수
    /// </summary>
    public HeapValueType encryped;

    /// <summary>
    /// 패리티 체크
    /// </summary>
    public HeapValueByte parity;

    /// <summary>
    ///  XOR 연산에 사용할 타임 값
    /// </summary>
    public HeapValueFloat time;

    /// <summary>
    /// Tick당 한번만 Get 처리를 하게한다.
    /// </summary>
    protected ProtectedType _tickValue;

    /// <summary>
    /// Get Tick
    /// </summary>
    protected int _getTick = 0;  //Set의 시점에서 갱신하는 값.

    /// <summary>
    /// 연산 알고리즘 인스턴스
    /// </summary>
    public static EncryptionType EncryptionAlgorythm = new EncryptionType();

    public SafeValue()
    {
        // The holders must exist before Set writes them. Set(default) makes both copies agree, so
        // the first Scan finds no mismatch.
        encryped = new HeapValueType();
        value = new HeapValueType();
        time = new HeapValueFloat();
        IsHacked = false;
        Set(default(ProtectedType));
        Scan();
    }

    public virtual void Set(ProtectedType Value)
    {
        // Checks the old contents before they are overwritten, so a mismatch that arose since the
        // last Set still sets IsHacked.
        if(IsHacked == false)
            IsHacked = Scan();

        //setting하기 직전에 time 값으로 XOR 연산
        if (Application.isPlaying)
            time.Value = (Time.unscaledTime + 0.03432512425f);
        else
            time.Value = 7.534325f;

        // The key in time has just changed, so encryped has to be rebuilt from it here. With the
        // old encrypted bytes left in place, the next Scan would report a mismatch.
        value.Value = Value;
        encryped.Bytes = SafeValue<ValueType, ProtectedType, HeapValueType, EncryptionType>.EncryptionAlgorythm.Encryption(this.value.Bytes, this.time.Bytes);

        // Resets the cache tick, so the next Get in the same frame scans again.
        _getTick = 0;
        _tickValue = Value;
    }

    public virtual ProtectedType Get()
    {
        // Example with nowTick 5: the first Get scans and stores 5 in _getTick. Later calls that
        // frame return _tickValue directly until Update moves the tick to 6 or Set resets _getTick
        // to 0.
        if (_getTick != SafeValueTick.nowTick)
        {
            if (IsHacked == false)
                IsHacked = Scan();

            // IsHacked is never cleared here, so every later tick restores value from encryped and
            // calls Application.Quit again. This call returns the restored value.
            if (IsHacked == true)
            {
                value.Bytes = SafeValue<ValueType, ProtectedType, HeapValueType, EncryptionType>.EncryptionAlgorythm.Decryption(this.encryped.Bytes, this.time.Bytes);
                Application.Quit();
            }

            _tickValue = value.Value;
            // While nowTick is still -1, _getTick is left unchanged, which keeps caching off.
            if (SafeValueTick.nowTick > 0)
                _getTick = SafeValueTick.nowTick;
        }

        return _tickValue;
    }

    /// <summary>
    /// Returns the XOR'd bytes read as ProtectedType, a scrambled value rather than the stored one.
    /// </summary>
    public ProtectedType GetEncryped()
    {
        return encryped.Value;
    }

    public bool IsHacked { get; set; }
    /// <summary>
    /// Returns true only on a mismatch. It returns false whenever SafeValueTick.allowScan is off or
    /// the plain bytes are null, as for a SafeString holding null.
    /// </summary>
    public bool Scan()
    {
        //Exception 처리.
        if (SafeValueTick.allowScan == false)
            return false;

        if (value.Bytes == null)
            return false;

        if (EqualEncryption() == false)
            return true;

        //추가된 값이 없다면.
        return false;
    }

    public bool EqualEncryption()
    {
        // Decrypts with the current key and compares byte by byte. For strings the decrypted array
        // is the shared buffer, consumed here before any other call can overwrite it.
        if (value.Bytes.SequenceEqual(SafeValue<ValueType, ProtectedType, HeapValueType, EncryptionType>.EncryptionAlgorythm.Decryption(this.encryped.Bytes, time.Bytes)) == false)
            return false;

        return true;
    }

}

////////////////////////////////////////////////////////////////////

/// <summary>
/// 안전하게 값을 다루긔.
/// RsSafeData 로 만들었던거 뼈대만 유지
/// </summary>
internal class SafeValueTick
{
    /// <summary>
    /// Stays -1 until RsGlobalHeapValueTick.Awake sets it to 1; Get caches only while it is
    /// positive.
    /// </summary>
    public static int nowTick = -1;
    /// <summary>
    /// With this off, every Scan reports no mismatch.
    /// </summary>
    public static bool allowScan = true;
}
