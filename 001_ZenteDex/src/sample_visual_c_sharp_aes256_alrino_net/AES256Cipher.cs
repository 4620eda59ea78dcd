/*
 * Encrypts a string to Base64 and decrypts it back with AES in CBC mode and PKCS7 padding. Both
 * methods derive the key from the UTF-8 bytes of the key string and use a 16-byte zero IV, so they
 * only pair up when the same key string is passed to each.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

namespace sample_visual_c_sharp_aes256_alrino_net
{
    class AES256Cipher
    {
        public AES256Cipher()
        {
        }

        //AES 암호화 메소드. 256비트 키길이
        public static string AES_encrypt(string Input, string key)
        {
            RijndaelManaged aes = new RijndaelManaged();
            aes.KeySize = 256;
            aes.BlockSize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // The UTF-8 key must come to 16, 24 or 32 bytes, or setting Key throws; 32 bytes
            // matches the 256-bit size set above.
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = new byte[16];

            var encrypt = aes.CreateEncryptor(aes.Key, aes.IV); 
            byte[] Results;

            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write))
                {
                    byte[] xXml = Encoding.UTF8.GetBytes(Input);
                    cs.Write(xXml, 0, xXml.Length);
                }

                // Read only after the CryptoStream is disposed, which writes the final padded
                // block; 5 input bytes become 16 cipher bytes and 24 Base64 characters.
                Results = ms.ToArray();
            }
            string EncryptString = System.Convert.ToBase64String(Results);
            return EncryptString;
        }

        //AES 복호화 메소드 256비트 키길이의 암호화된 문자열을 복호화함
        public static string AES_decrypt(string Input, string key)
        {
            RijndaelManaged aes = new RijndaelManaged();
            aes.KeySize = 256;
            aes.BlockSize = 128;

            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = new byte[16];

            var decrypt = aes.CreateDecryptor();
            byte[] Results = null;
            using (var ms = new MemoryStream())
            {
                try
                {
                    using (var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
                    {
                        // Decoding sits inside the try, so bad Base64 is caught below like a
                        // padding error raised when the stream is disposed.
                        byte[] xXml = Convert.FromBase64String(Input);                        
                        cs.Write(xXml, 0, xXml.Length);
                    }
                }
                catch (SystemException se)
                {   
                    Debug.Log(se.Message);
                    // Callers get null, not an exception, for any input that fails to decode or
                    // decrypt.
                    return null;
                }

                Results = ms.ToArray();
            }

            string DecryptString = Encoding.UTF8.GetString(Results);

            return DecryptString;
        }
    }
}
