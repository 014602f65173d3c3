/*
 * Copies a stream's remaining content into a byte array or a new MemoryStream, or hashes it with
 * MD5. In each case reading starts at the stream's current position.
 */
using System.IO;
using System.Security.Cryptography;

namespace System.IO
{
    public static class StreamExtensions
    {

        public static byte[] ToByteArray(this Stream input)
        {
            byte[] buffer = new byte[32768];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                // Reads in 32 KB chunks until Read returns 0, which marks the end of the stream.
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    ms.Write(buffer, 0, read);
                return ms.ToArray();
            }
        }

        public static MemoryStream ToMemeoryStream(this Stream input)
        {
            
                MemoryStream ms = new MemoryStream();
                // After CopyTo the returned stream's position is at its end, so callers must reset
                // Position before reading it.
                input.CopyTo(ms);
                return ms;
           
        }


        public static byte[] ToMD5(this Stream stream)
        {
            using (var md5 = MD5.Create())
                return md5.ComputeHash(stream);
        }
    }
}
