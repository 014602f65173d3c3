using System;
using System.Security.Cryptography;

namespace Seldevik.Security.Cryptography
{
    public static class MD5Encrypt
    {
        public static string MD5HashCtypt(string plainText)
        {
            // The input must be Base64. The result is the Base64 of a 16-byte digest, 24
            // characters long.
            byte[] message = Convert.FromBase64String(plainText);
            MD5CryptoServiceProvider encryptionService = new MD5CryptoServiceProvider();
            return Convert.ToBase64String(encryptionService.ComputeHash(message));
        }
    }
}
