using System;
using System.Security.Cryptography;

/// <summary>
/// AES(CBC, PKCS7) 암호기. 키와 IV는 코드가 넘겨 주는 값(Key, IV)을 쓰고, 넘겨 받은 키가 없으면 암호화하지 않고 실패한다.
/// </summary>
public class RsCoderAES
{
    private static readonly RsCoderAES m_Instance = new RsCoderAES();
    public static RsCoderAES Get { get { return m_Instance; } }

    public byte[] Key;
    public byte[] IV;

    public byte[] Encrypt(byte[] plain)
    {
        using (Aes aes = CreateAes())
            return aes.EncryptCbc(plain, aes.IV, PaddingMode.PKCS7);
    }

    public byte[] Decrypt(byte[] encrypted)
    {
        using (Aes aes = CreateAes())
            return aes.DecryptCbc(encrypted, aes.IV, PaddingMode.PKCS7);
    }

    private Aes CreateAes()
    {
        if (Key == null || IV == null)
            throw new InvalidOperationException("RsCoderAES: no key was handed in.");

        Aes aes = Aes.Create();
        aes.Key = Key;
        aes.IV = IV;
        return aes;
    }
}
