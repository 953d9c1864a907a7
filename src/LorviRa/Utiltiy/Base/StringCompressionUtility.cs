/*
 * Turns strings into Base64 text of their gzip-compressed UTF-8 bytes, and back again. Compress
 * and UnCompress wrap Zip and Unzip, which both move data between memory streams through CopyTo.
 */
using System.IO;
using System.Text;
using System;
using Unity.IO.Compression;

namespace LorviRa.Utiltiy.Base
{    
    public static class StringCompressionUtility
    {
        public static string Compress(string str)
        {
            var bytes = Zip(str);
            return Convert.ToBase64String(bytes);
        }

        public static string UnCompress(string str)
        {
            var bytes = Convert.FromBase64String(str);
            return Unzip(bytes);
        }

        public static byte[] Zip(string str)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(str);

            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                // The gzip stream is disposed before ToArray so that its buffered data and footer
                // are written into mso; reading mso first would return incomplete output.
                using (var gs = new GZipStream(mso, CompressionMode.Compress))
                {
                    CopyTo(msi, gs);
                }

                return mso.ToArray();
            }
        }

        public static void CopyTo(System.IO.Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            // Copies in 4096-byte chunks until Read returns 0, which marks the end of the source.
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)

            {
                dest.Write(bytes, 0, cnt);
            }
        }

        public static string Unzip(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                {
                    CopyTo(gs, mso);
                }

                // Decoded as UTF-8, which matches the encoding that Zip uses.
                return Encoding.UTF8.GetString(mso.ToArray());
            }
        }
    }
}
