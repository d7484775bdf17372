using System;
using System.Security.Cryptography;
using System.Text;

namespace ApofthegmataGR
{
    /// <summary>
    /// AES-CBC with PKCS7 padding. An encrypted text is the 16-byte IV followed by the cipher
    /// bytes; the key is the first keySize bytes of the SHA-256 hash of the key text.
    /// </summary>
    public static class Encryption_Decryption
    {
        /// <summary>
        /// Decrypts a Base64 text. Returns "" for a text that does not decrypt under the key, so
        /// the caller's comparison fails instead of throwing.
        /// </summary>
        public static string Decrypt(string cipherText, string key, int keySize)
        {
            try
            {
                return Encoding.UTF8.GetString(DecryptBytes(Convert.FromBase64String(cipherText), key, keySize));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Throws when the data is not in that format or not under the key.
        /// </summary>
        internal static byte[] DecryptBytes(byte[] data, string key, int keySize)
        {
            using Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key)).AsSpan(0, keySize).ToArray();
            return aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16));
        }
    }
}
