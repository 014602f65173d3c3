/*
 * Hashes a string with MD5 over its UTF-16 bytes and returns the 16-byte digest as Base64, which
 * cannot be turned back into the input.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Seldevik.Security.Cryptography
{
    public static class MD5Encrypt
    {
        public static string MD5HashCtypt(string plainText)
        {
            byte[] message = Encoding.Unicode.GetBytes(plainText);
            MD5CryptoServiceProvider encryptionService = new MD5CryptoServiceProvider();
            return Convert.ToBase64String(encryptionService.ComputeHash(message));
        }
    }
}
