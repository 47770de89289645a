using System;
using System.Security.Cryptography;
using System.Text;

namespace SydaTia.Service
{
    /// <summary>
    /// Decrypts the passwords the web service sends: Base64 of AES-128 in ECB mode with PKCS7
    /// padding, under the key the service shares with the client.
    /// </summary>
    internal static class PasswordCryptoAES
    {
        private const string Key = "RalbeVik#SdkPswd";

        public static string Decrypt(string cipherText)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            using (var aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(Key);
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plainBytes = decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
                    return Encoding.UTF8.GetString(plainBytes);
                }
            }
        }
    }
}
