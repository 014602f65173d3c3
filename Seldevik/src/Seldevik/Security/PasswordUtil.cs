using System.Text;
using System.Security.Cryptography;
using System.Linq;

namespace Seldevik.Security
{
    /// <summary>
    /// Hashes passwords with MD5 and checks their strength. Encript maps the 16-byte digest back to
    /// a string through ASCII.
    /// </summary>
    public static class PasswordUtil
    {
        public static string Encript(string password)
        {
            var enc = Encoding.ASCII;
            var code = enc.GetBytes(password);
            code = MD5.Create().ComputeHash(code);
            return enc.GetString(code);
        }

        /// <summary>
        /// The password must be non-null, have at least 8 characters and contain a letter and a
        /// numeric character: "abc12345" passes, while "abcdefgh" fails.
        /// </summary>
        public static bool IsStrong(string password)
        {
            if (password is null)
            {
                return false;
            }
            if (password.Length < 8)
            {
                return false;
            }
            if (!password.Any(char.IsLetter))
            {
                return false;
            }
            if (!password.Any(char.IsNumber))
            {
                return false;
            }
            return true;
        }
    }
}
