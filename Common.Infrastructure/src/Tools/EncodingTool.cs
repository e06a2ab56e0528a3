using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Infrastructure.Tools
{
    /// <summary>
    /// The format of the program's settings files: AES over the UTF-8 text, the random IV first,
    /// all in Base64.
    /// </summary>
    public static class EncodingTool
    {
        private static readonly byte[] _key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("Common.Infrastructure.Tools.EncodingTool"));

        public static string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            using (var stream = new MemoryStream())
            {
                aes.Key = _key;
                stream.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    crypto.Write(bytes, 0, bytes.Length);
                }

                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Throws when the text is not in this format.
        /// </summary>
        public static string Decrypt(string text)
        {
            var data = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                using (var decryptor = aes.CreateDecryptor(_key, iv))
                {
                    var bytes = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(bytes);
                }
            }
        }
    }
}
