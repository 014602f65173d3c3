// Stand-in for Amazon.Extensions.CognitoAuthentication (not served here): user pool, user and the
// SRP sign-in flow as Babel calls them, checked against the local user store (UserPoolStore). No
// SRP exchange takes place; the password is checked by the store.
using System.Threading.Tasks;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;

namespace Amazon.Extensions.CognitoAuthentication
{
    public class CognitoUserPool
    {
        public CognitoUserPool(string poolID, string clientID, AmazonCognitoIdentityProviderClient provider)
        {
        }
    }

    /// <summary>A user of the app client's pool; the store is found by the client id.</summary>
    public class CognitoUser
    {
        private readonly string userID;
        private readonly string clientID;

        public CognitoUser(string userID, string clientID, CognitoUserPool pool, AmazonCognitoIdentityProviderClient provider)
        {
            this.userID = userID;
            this.clientID = clientID;
        }

        /// <summary>Signs in with the password; a refused sign-in throws.</summary>
        public Task<AuthFlowResponse> StartWithSrpAuthAsync(InitiateSrpAuthRequest srpRequest)
        {
            return Task.Run(() =>
            {
                new UserPoolStore(clientID).SignIn(userID, srpRequest.Password);
                return new AuthFlowResponse { AuthenticationResult = new AuthenticationResultType() };
            });
        }

        /// <summary>"Mails" a reset code (see UserPoolStore).</summary>
        public Task ForgotPasswordAsync()
        {
            return Task.Run(() => new UserPoolStore(clientID).ForgotPassword(userID));
        }

        public Task ConfirmForgotPasswordAsync(string confirmationCode, string newPassword)
        {
            return Task.Run(() => new UserPoolStore(clientID).ConfirmForgotPassword(userID, confirmationCode, newPassword));
        }
    }

    public class InitiateSrpAuthRequest
    {
        public string Password { get; set; }
    }

    public class AuthFlowResponse
    {
        public AuthenticationResultType AuthenticationResult { get; set; }
    }

    /// <summary>The standard user pool attributes by their Cognito names.</summary>
    public class CognitoAttribute
    {
        public static readonly CognitoAttribute Email = new CognitoAttribute("email");
        public static readonly CognitoAttribute Name = new CognitoAttribute("name");
        public static readonly CognitoAttribute PhoneNumber = new CognitoAttribute("phone_number");

        private CognitoAttribute(string attributeName)
        {
            AttributeName = attributeName;
        }

        public string AttributeName { get; }
    }
}
