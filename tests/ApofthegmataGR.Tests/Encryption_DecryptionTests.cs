using System;
using System.Security.Cryptography;
using System.Text;
using ApofthegmataGR;
using Xunit;

namespace ApofthegmataGR.Tests
{
    public class Encryption_DecryptionTests
    {
        /// <summary>AES-CBC under the first 16 bytes of SHA-256 of the key text, IV in front.</summary>
        private static string Encrypt(string text, string key)
        {
            using Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key)).AsSpan(0, 16).ToArray();
            byte[] iv = new byte[16];
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);
            byte[] data = new byte[iv.Length + cipher.Length];
            iv.CopyTo(data, 0);
            cipher.CopyTo(data, iv.Length);
            return Convert.ToBase64String(data);
        }

        [Fact]
        public void TextEncryptedUnderTheKeyComesBackWhole()
        {
            string text = "Ένα κείμενο για δοκιμή 12345";

            Assert.Equal(text, Encryption_Decryption.Decrypt(Encrypt(text, "another key text"), "another key text", 16));
        }

        [Fact]
        public void TextNotEncryptedUnderTheKeyGivesEmpty()
        {
            // What GetRegistryKey returns for a key without a value, and a key made under another key text.
            Assert.Equal("", Encryption_Decryption.Decrypt("The key exists but doesn't have a value.", "<ENCRYPTION_KEY>", 16));
            Assert.Equal("", Encryption_Decryption.Decrypt(Encrypt("a serial number", "another key text"), "<ENCRYPTION_KEY>", 16));
        }
    }
}
