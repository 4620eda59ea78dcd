/// <summary>
/// Encrypts and decrypts the bytes of a protected value with a key (RsSafeData).
/// </summary>
internal interface EncryptionAlgorithm<T>
{
    byte[] Encryption(byte[] encryptedVal, byte[] key);
    byte[] Decryption(byte[] encryptedVal, byte[] key);
    T GetExpressionValue(byte[] value);
    byte NumberOfSetBits(byte[] value);
}
