/*
 * Writes a firmware ZIP under the temp folder with a random file name and returns its path, which
 * the caller then owns. The TYP entry holds the given text as ASCII, and is left out when that
 * text is null.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Shadow_Certification.Tests
{
    /// <summary>Makes a firmware ZIP: a 600-byte .bin, a 14-byte .dat and, when given, a .TYP.</summary>
    public static class Firmware_Zip
    {
        /// <summary>
        /// Each byte is i * 7 cut to 8 bits, so i = 40 gives 280, stored as 24.
        /// </summary>
        public static readonly byte[] BIN_Data = Enumerable.Range(0, 600).Select(i => (byte)(i * 7)).ToArray();
        public static readonly byte[] DAT_Data = Enumerable.Range(0, 14).Select(i => (byte)i).ToArray();

        public static string Make(string Hardware_Type_Text, bool With_BIN = true)
        {
            string Zip_Path = Path.Combine(Path.GetTempPath(), "Firmware_" + Path.GetRandomFileName() + ".zip");
            // Disposing the archive writes its directory, so the file is complete before the path
            // is returned.
            using (ZipArchive Archive = ZipFile.Open(Zip_Path, ZipArchiveMode.Create))
            {
                if (With_BIN) Add(Archive, "app.bin", BIN_Data);
                Add(Archive, "app.dat", DAT_Data);
                if (Hardware_Type_Text != null) Add(Archive, "app.TYP", System.Text.Encoding.ASCII.GetBytes(Hardware_Type_Text));
            }
            return Zip_Path;
        }

        private static void Add(ZipArchive Archive, string Name, byte[] Data)
        {
            using (Stream Entry_Stream = Archive.CreateEntry(Name).Open())
            {
                Entry_Stream.Write(Data, 0, Data.Length);
            }
        }
    }
}
