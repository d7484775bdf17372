/*
 * Each test gets its own temporary file, which Dispose deletes. The first test decrypts a copy of
 * the shipped data.db in place and then reads the raw SQLite bytes to check the table's rows. The
 * second test checks that a file that was never encrypted makes decryptDataBase throw.
 */
using System;
using System.IO;
using System.Text;
using ApofthegmataGR;
using Xunit;

namespace ApofthegmataGR.Tests
{
    public class EncryptDatabaseTests : IDisposable
    {
        private readonly string tempPath = Path.GetTempFileName();

        public void Dispose() => File.Delete(tempPath);

        /// <summary>
        /// A SQLite file has a 100-byte header that begins with this 16-character magic string,
        /// including its final NUL.
        /// </summary>
        private static bool IsSQLiteFile(byte[] bytes) =>
            bytes.Length >= 100 && Encoding.ASCII.GetString(bytes, 0, 16) == "SQLite format 3\0";

        /// <summary>
        /// Each of the first eight bytes gives 7 bits, with the high bit marking that more bytes
        /// follow, and a ninth byte gives all 8 bits. For example, 0x81 0x00 reads as
        /// (1&lt;&lt;7)|0 = 128.
        /// </summary>
        private static long ReadVarint(byte[] bytes, ref int offset)
        {
            long value = 0;
            for (int i = 0; i < 9; i++)
            {
                byte b = bytes[offset++];
                if (i == 8)
                {
                    return (value << 8) | b;
                }
                value = (value << 7) | (uint)(b & 0x7F);
                if (b < 0x80)
                {
                    break;
                }
            }
            return value;
        }

        [Fact]
        public void ShippedDatabaseDecryptsToTheAphorismsTable()
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data.db"), tempPath, true);

            EncryptDatabase.decryptDataBase(tempPath);

            byte[] db = File.ReadAllBytes(tempPath);
            Assert.True(IsSQLiteFile(db));
            // The page size is stored big-endian at header offsets 16 and 17.
            int pageSize = (db[16] << 8) | db[17];
            Assert.Contains("CREATE TABLE apofthegmata", Encoding.UTF8.GetString(db, 0, pageSize));

            // The table is the first one created, so its b-tree starts on page 2: a leaf page of
            // rows whose ids run 1..N, each with the text in column 1 (ReadDataBase's res[1]).
            int page = pageSize;
            // Pages are numbered from 1, so page 2 starts at byte pageSize. 0x0D marks a table
            // b-tree leaf page.
            Assert.Equal(0x0D, db[page]);
            int cells = (db[page + 3] << 8) | db[page + 4];
            Assert.True(cells > 0);
            for (int cell = 0; cell < cells; cell++)
            {
                // The cell pointer array follows the 8-byte leaf header, and each 2-byte pointer
                // is an offset from the start of the page.
                int offset = page + ((db[page + 8 + 2 * cell] << 8) | db[page + 9 + 2 * cell]);
                // This skips the payload size; the rowid comes next.
                ReadVarint(db, ref offset);
                Assert.Equal(cell + 1, ReadVarint(db, ref offset));
                int headerStart = offset;
                long headerSize = ReadVarint(db, ref offset);
                // Column 0 has serial type 0, which is NULL.
                Assert.Equal(0, ReadVarint(db, ref offset));
                long textType = ReadVarint(db, ref offset);
                // Text serial types are odd and at least 13, with (N-13)/2 bytes; types above 13
                // exclude empty text.
                Assert.True(textType > 13 && textType % 2 == 1, "column 1 holds a text");
                Assert.Equal(headerStart + headerSize, offset);
            }
        }

        [Fact]
        public void FileNotInTheFormatThrowsAndIsNoDatabase()
        {
            File.WriteAllBytes(tempPath, Encoding.UTF8.GetBytes("SQLite format 3\0 is not encrypted here, this is plain text."));

            Assert.ThrowsAny<Exception>(() => EncryptDatabase.decryptDataBase(tempPath));

            // The text written at the start is under 100 bytes, so no decrypted database took its
            // place.
            Assert.False(IsSQLiteFile(File.ReadAllBytes(tempPath)));
        }
    }
}
