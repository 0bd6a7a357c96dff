using System;
using System.Security.Cryptography;
using System.Text;

namespace ssc.system
{
    /// <summary>
    /// 加密: AES (CBC, PKCS7) with a key the site shares with its partner pages (e.g. the deposit
    /// site), which decrypt with the same key. The answer is base64 of a random IV followed by the
    /// cipher text, so the same text encrypts differently each time.
    /// </summary>
    public class SafeClass
    {
        /// <summary>
        /// 默认密钥 (16 characters: AES-128)
        /// </summary>
        public const string default_key = "Ssc#Mobile$2026!";

        public static string Encrypt(string text, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.GenerateIV();
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    byte[] all = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(all);
                }
            }
        }
    }
}
