/*
 * Decrypts a Base64 DES ciphertext back into a UTF-8 string, using a single key string for both
 * the DES key and the initialisation vector.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Brisalin.IBOSS.PRD.Basics.Library
{
    public static class Encryption
    {
        /// <summary>
        /// DES解密（Base64密文，CBC/PKCS7，密钥与向量均取密钥字符串的前8个字节）
        /// </summary>
        public static string DecryptDES(string p_decryptString, string p_decryptKey)
        {
            // The key string needs at least 8 characters, or Substring throws; those 8 characters,
            // encoded as UTF-8, serve as the key and are reused as the IV below.
            byte[] rgbKey = Encoding.UTF8.GetBytes(p_decryptKey.Substring(0, 8));
            byte[] inputByteArray = Convert.FromBase64String(p_decryptString);

            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(rgbKey, rgbKey), CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    cs.FlushFinalBlock();
                }

                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
