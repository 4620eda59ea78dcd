/*
 * Shares one instance whose Next returns a cryptographically random int from 0 up to, but
 * excluding, int.MaxValue.
 */
using System;
using System.Security.Cryptography;

/// <summary>
/// 암호학적 난수 생성기(운영체제의 난수원).
/// </summary>
public class RsSecureRandom
{
    private static readonly RsSecureRandom m_Instance = new RsSecureRandom();
    public static RsSecureRandom Get { get { return m_Instance; } }

    public int Next()
    {
        return RandomNumberGenerator.GetInt32(int.MaxValue);
    }
}
