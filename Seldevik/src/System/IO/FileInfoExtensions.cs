/*
 * ToMD5 hashes the whole file and returns the 16-byte digest. TryDelete returns false instead of
 * throwing when the delete fails for any reason.
 */
using System.Security.Cryptography;

namespace System.IO
{
    public static class FileInfoExtensions
    {


        public static byte[] ToMD5(this FileInfo fileInfo)
        {
            using (var _stream = fileInfo.OpenRead())
            using (var md5 = MD5.Create())
                return md5.ComputeHash(_stream);


        }

        public static bool TryDelete(this FileInfo fileInfo)
        {
            try
            {
                fileInfo.Delete();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
