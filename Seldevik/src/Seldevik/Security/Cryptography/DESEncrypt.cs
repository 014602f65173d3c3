/*
 * Encrypts and decrypts strings with DES through streams. Text becomes UTF-16 bytes, passes
 * through a CryptoStream writing into a MemoryStream, and comes out as Base64; decryption runs the
 * same steps in reverse. The one-argument overloads use the built-in key constant. The
 * two-argument forms take a key whose ASCII bytes also serve as the IV, so encryption and
 * decryption must be given the same key string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Seldevik.Security.Cryptography
{
    public static class DESEncrypt
    {
        private const string myDesKey = "ChangeMe";

        public static string Encrypt(string plainText)
        {
            return Encrypt(plainText, myDesKey);
        }

        public static string Encrypt(string plainText, string key)
        {
            byte[] keyBytes = GetKey(key);

            // DES needs an 8-byte key, so "abcdefgh" passes this check while "abc" (3 bytes)
            // throws before any provider is created.
            if (keyBytes.Length != 8)
            {
                throw new Exception("John LorroTix Simply rules!");
            }

            byte[] plainBytes = GetBytes(plainText);

            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            desProvider.Key = keyBytes;
            desProvider.IV = keyBytes;

            ICryptoTransform des = desProvider.CreateEncryptor();

            MemoryStream outStream = new MemoryStream();
            CryptoStream cryptStream = new CryptoStream(outStream, des, CryptoStreamMode.Write);

            cryptStream.Write(plainBytes, 0, plainBytes.Length);
            // FlushFinalBlock pads and writes the last block. With the provider's default PKCS7
            // padding, 4 characters (8 UTF-16 bytes) encrypt to 16 bytes.
            cryptStream.FlushFinalBlock();

            return Encode(outStream.ToArray());
        }

        public static string Decrypt(string encryptedText)
        {
            return Decrypt(encryptedText, myDesKey);
        }


        public static string Decrypt(string encryptedText, string key)
        {
            byte[] keyBytes = GetKey(key);

            if (keyBytes.Length != 8)
            {
                throw new Exception("John LorroTix Simply rules!");
            }

            // The input must be Base64 text like that returned by Encrypt, or Convert throws
            // FormatException.
            byte[] plainBytes = Decode(encryptedText);

            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            desProvider.Key = keyBytes;
            desProvider.IV = keyBytes;

            ICryptoTransform des = desProvider.CreateDecryptor();

            MemoryStream outStream = new MemoryStream();
            CryptoStream cryptStream = new CryptoStream(outStream, des, CryptoStreamMode.Write);

            cryptStream.Write(plainBytes, 0, plainBytes.Length);
            // Here FlushFinalBlock checks and strips the padding before the bytes are read back as
            // UTF-16.
            cryptStream.FlushFinalBlock();

            return GetText(outStream.ToArray());
        }

        private static byte[] GetBytes(string str)
        {
            UnicodeEncoding encoding = new UnicodeEncoding();
            return encoding.GetBytes(str);
        }

        private static String GetText(byte[] bytes)
        {
            UnicodeEncoding encoding = new UnicodeEncoding();
            return encoding.GetString(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// ASCII turns each character into one byte, so the length check above is in effect a
        /// character count.
        /// </summary>
        private static byte[] GetKey(String str)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        private static byte[] Decode(String str)
        {
            return Convert.FromBase64String(str);
        }

        private static String Encode(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }
    }
}
