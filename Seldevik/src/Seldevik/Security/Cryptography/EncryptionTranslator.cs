/*
 * Hashes UTF-16 strings with MD5 and shows the digest as 32 uppercase hex digits. EncryptionString
 * adds dashes to the digest. DecrytionString compares a fresh digest with a second string after
 * removing "ent:" and "key:" from it. Both methods rethrow any exception as ArgumentNullException
 * carrying the original message.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Seldevik.Security.Cryptography
{
    public static class EncryptionTranslator
    {
        private static string GetHexString(byte[] bt)
        {
            return BitConverter.ToString(bt).Replace("-", "");
        }

        public static bool DecrytionString(string publicKey, string privateKey)
        {
            try
            {
                // The comparison is exact and case-sensitive, so after the markers are removed
                // privateKey must be 32 uppercase hex digits with no dashes.
                return GetHexString(new MD5CryptoServiceProvider().ComputeHash(Encoding.Unicode.GetBytes(publicKey))) == privateKey.Replace("ent:", "").Replace("key:", "") ? true : false;
            }
            catch (Exception e)
            {
                throw new ArgumentNullException(e.Message.ToString());
            }
        }

        public static String EncryptionString(String encrypt)
        {
            try
            {
                String encryption = GetHexString(new MD5CryptoServiceProvider().ComputeHash(Encoding.Unicode.GetBytes(encrypt)));
                // The step is 19 because each insert lengthens the string: dashes land at 3 and
                // 22, then i=41 exceeds length 34, giving groups of 3, 18 and 11 hex digits.
                for (Int32 i = 3; i < encryption.Length; i += 19)
                {
                    encryption = encryption.Insert(i, "-");
                }
                return encryption;
            }
            catch (Exception e)
            {
                throw new ArgumentNullException(e.Message.ToString());
            }

        }

    }
}
