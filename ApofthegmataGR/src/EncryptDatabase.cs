using System.IO;

namespace ApofthegmataGR
{
    public static class EncryptDatabase
    {
        /// <summary>
        /// Decrypts the file at <paramref name="path"/> in place into a plain SQLite file. A file
        /// that is not encrypted under the key throws and is left as it was.
        /// </summary>
        public static void decryptDataBase(string path)
        {
            byte[] plain = Encryption_Decryption.DecryptBytes(File.ReadAllBytes(path), "<ENCRYPTION_KEY>", 16);
            File.WriteAllBytes(path, plain);
        }
    }
}
