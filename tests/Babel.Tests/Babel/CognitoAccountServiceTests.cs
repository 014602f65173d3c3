/*
 * Drives the account service through sign-up, confirmation, a duplicate name, a wrong code and a
 * password reset. The codes the service sends are read back from the tab-separated mail file under
 * local application data, so each step uses the code that the step before it produced.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Seldevik.Babel.Properties;
using Xunit;

namespace Babel.Tests.Babel
{
    /// <summary>
    /// Babel's account service against the local Cognito stand-in, which "mails" its codes to a
    /// file beside its user store.
    /// </summary>
    public class CognitoAccountServiceTests
    {
        private const string Password = "Passw0rd!";

        /// <summary>
        /// A fresh name on every call keeps each test apart from users left in the store by earlier
        /// runs, so sign-up does not fail as a duplicate.
        /// </summary>
        private static string NewUser() => "user-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Each line of the mail file holds user, purpose and code, separated by tabs.
        /// </summary>
        private static string LastCode(string user, string purpose)
        {
            var mail = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "CognitoUserPools", "YOUR_CLIENT_ID.mail.txt");
            // Last picks the newest code for that user and purpose, so a code sent again replaces
            // an older one; it throws when no line matches.
            return File.ReadAllLines(mail).Select(l => l.Split('\t')).Last(f => f[0] == user && f[1] == purpose)[2];
        }

        private static async Task<string> SignUpAsync(CognitoAccountService service)
        {
            var user = NewUser();
            await service.SignUpAsync(user, "+821012345678", Password, "Nick", user + "@mail.example");
            return user;
        }

        [Fact]
        public async Task SignUp_ConfirmWithMailedCode_ThenSignIn()
        {
            var service = new CognitoAccountService();
            var user = await SignUpAsync(service);

            await service.ConfirmSignUpAsync(user, LastCode(user, "confirm-sign-up"));

            Assert.NotNull(await service.SignInAsync(user, Password));
        }

        [Fact]
        public async Task SignUp_WithExistingUserName_GivesUsernameExists()
        {
            var service = new CognitoAccountService();
            var user = await SignUpAsync(service);

            // The error is checked by comparing its message with the resource text, so changing
            // that resource also changes what this test expects.
            var ex = await Assert.ThrowsAsync<LookupException>(() => service.SignUpAsync(user, "+821012345678", Password, "Other", "other@mail.example"));
            Assert.Equal(Resources.Auth_UsernameExists, ex.Message);
        }

        [Fact]
        public async Task Confirm_WithWrongCode_GivesCodeMismatch()
        {
            var service = new CognitoAccountService();
            var user = await SignUpAsync(service);
            // Picks a code that is sure to differ from the mailed one, whatever the mailed code
            // is.
            var wrong = LastCode(user, "confirm-sign-up") == "000000" ? "000001" : "000000";

            var ex = await Assert.ThrowsAsync<LookupException>(() => service.ConfirmSignUpAsync(user, wrong));
            Assert.Equal(Resources.Auth_CodeMismatch, ex.Message);
        }

        [Fact]
        public async Task ForgotPassword_ResetWithMailedCode_SignsInWithNewPassword()
        {
            var service = new CognitoAccountService();
            var user = await SignUpAsync(service);
            await service.ConfirmSignUpAsync(user, LastCode(user, "confirm-sign-up"));

            // Nothing else runs between confirming and reading the reset-password code, so this
            // call is the step that mails it.
            await service.GetUserAsync(user);
            await service.ConfirmForgotPasswordAsync(user, LastCode(user, "reset-password"), "N3wPassword!");

            Assert.NotNull(await service.SignInAsync(user, "N3wPassword!"));
        }
    }
}
