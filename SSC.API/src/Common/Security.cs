using System;
using System.Text;

namespace SSC.API.Common
{
    /// <summary>
    /// This provides hashing helpers; strings are encoded as UTF-8 unless a caller passes another
    /// encoding.
    /// </summary>
    public static class Security
    {
        public static Encoding DefaultEncoding { get; } = Encoding.UTF8;

        private static String HashEncrypt(System.Security.Cryptography.HashAlgorithm hashAlgorithm, String input, Encoding encoding = null)
        {
            encoding = encoding ?? DefaultEncoding;
            var hash = hashAlgorithm.ComputeHash(encoding.GetBytes(input));
            // BitConverter gives upper-case hex pairs joined by '-'. Stripping them turns a
            // 16-byte MD5 into 32 upper-case hex characters, so any comparison against stored
            // values must match that case.
            return BitConverter.ToString(hash).Replace("-", "");
        }

        public static String Md5(String input)
        {
            // Null or empty input returns an empty string instead of a hash, so two empty inputs
            // compare equal without hashing.
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }
            // The MD5 instance is created for each call and not shared, so concurrent calls do
            // not share hash state.
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return HashEncrypt(md5, input, DefaultEncoding);
            }
        }

    }
}
