// Stand-in for the Amazon Cognito user pool service (AWSSDK.CognitoIdentityProvider and
// Amazon.Extensions.CognitoAuthentication are not served here). It calls no server: the pool's
// users are kept on this computer in an XML file per app client, and the confirmation and reset
// codes the service would mail are appended to a "mail" file beside it, one line per code:
// user, purpose and code, separated by tabs (%LOCALAPPDATA%\CognitoUserPools\<client id>.mail.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Amazon.CognitoIdentityProvider.Model;

namespace Amazon.CognitoIdentityProvider
{
    /// <summary>The local user store of one app client: sign-up, confirmation, sign-in, password reset.</summary>
    internal sealed class UserPoolStore
    {
        private static readonly object Sync = new object();
        private readonly string storePath;
        private readonly string mailPath;

        internal UserPoolStore(string clientId)
        {
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CognitoUserPools");
            Directory.CreateDirectory(dir);
            storePath = Path.Combine(dir, (clientId ?? "default") + ".users.xml");
            mailPath = Path.Combine(dir, (clientId ?? "default") + ".mail.txt");
        }

        /// <summary>
        /// No password policy is checked here, so any password is stored. Cognito refuses one that
        /// breaks the pool's policy with InvalidPasswordException.
        /// </summary>
        internal void SignUp(string username, string password, IEnumerable<AttributeType> attributes)
        {
            Update(doc =>
            {
                if (Find(doc, username) != null) throw new UsernameExistsException("User already exists");
                var salt = NewSalt();
                var user = new XElement("user", new XAttribute("name", username), new XAttribute("confirmed", false),
                    new XAttribute("salt", salt), new XAttribute("hash", Hash(salt, password)));
                foreach (var a in attributes ?? Enumerable.Empty<AttributeType>())
                    user.Add(new XElement("attribute", new XAttribute("name", a.Name), new XAttribute("value", a.Value ?? string.Empty)));
                doc.Root.Add(user);
                SendCode(user, "confirm-sign-up");
            });
        }

        internal void ConfirmSignUp(string username, string code)
        {
            Update(doc =>
            {
                var user = Get(doc, username);
                CheckCode(user, "confirm-sign-up", code);
                var email = Attr(user, "email");
                if (email != null && doc.Root.Elements("user").Any(u => u != user && (bool)u.Attribute("confirmed") && Attr(u, "email") == email))
                    throw new AliasExistsException("An account with the given email already exists.");
                user.SetAttributeValue("confirmed", true);
            });
        }

        internal void SignIn(string username, string password)
        {
            Update(doc =>
            {
                var user = Get(doc, username);
                // A wrong password and an unconfirmed user both throw the base exception here.
                // Cognito raises NotAuthorizedException and UserNotConfirmedException for these
                // cases.
                if (password == null || Hash((string)user.Attribute("salt"), password) != (string)user.Attribute("hash"))
                    throw new AmazonCognitoIdentityProviderException("Incorrect username or password.");
                if (!(bool)user.Attribute("confirmed")) throw new AmazonCognitoIdentityProviderException("User is not confirmed.");
            });
        }

        internal void ForgotPassword(string username)
        {
            Update(doc => SendCode(Get(doc, username), "reset-password"));
        }

        internal void ConfirmForgotPassword(string username, string code, string newPassword)
        {
            Update(doc =>
            {
                var user = Get(doc, username);
                CheckCode(user, "reset-password", code);
                var salt = NewSalt();
                user.SetAttributeValue("salt", salt);
                user.SetAttributeValue("hash", Hash(salt, newPassword));
            });
        }

        private void Update(Action<XDocument> change)
        {
            lock (Sync)
            {
                var doc = File.Exists(storePath) ? XDocument.Load(storePath) : new XDocument(new XElement("users"));
                change(doc);
                doc.Save(storePath);
            }
        }

        private static XElement Find(XDocument doc, string username) =>
            doc.Root.Elements("user").FirstOrDefault(u => (string)u.Attribute("name") == username);

        /// <summary>
        /// A missing user throws the base exception here, not UserNotFoundException.
        /// </summary>
        private static XElement Get(XDocument doc, string username) =>
            Find(doc, username) ?? throw new AmazonCognitoIdentityProviderException("User does not exist.");

        private static string Attr(XElement user, string name) =>
            (string)user.Elements("attribute").FirstOrDefault(a => (string)a.Attribute("name") == name)?.Attribute("value");

        private void SendCode(XElement user, string purpose)
        {
            var code = RandomNumber(1000000).ToString("D6");
            // A stored code stays valid until it is used or until a new code for the same purpose
            // replaces it. Cognito's codes also expire after a set time.
            user.SetAttributeValue(purpose, code);
            File.AppendAllText(mailPath, (string)user.Attribute("name") + "\t" + purpose + "\t" + code + Environment.NewLine);
        }

        private static void CheckCode(XElement user, string purpose, string code)
        {
            var expected = (string)user.Attribute(purpose);
            if (expected == null || expected != code) throw new CodeMismatchException("Invalid verification code provided, please try again.");
            user.SetAttributeValue(purpose, null);
        }

        private static string NewSalt()
        {
            var bytes = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }

        private static int RandomNumber(int max)
        {
            var bytes = new byte[4];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)max);
        }

        private static string Hash(string salt, string password)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(salt + password)));
        }
    }
}
