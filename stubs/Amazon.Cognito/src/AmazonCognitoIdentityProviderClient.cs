// Stand-in for AWSSDK.CognitoIdentityProvider's client (not served here): the called members only,
// working on the local user store (UserPoolStore) instead of the Cognito service.
using System.Threading.Tasks;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Runtime;

namespace Amazon.CognitoIdentityProvider
{
    public class AmazonCognitoIdentityProviderClient
    {
        /// <summary>The credentials and region are not needed: no service is called.</summary>
        public AmazonCognitoIdentityProviderClient(AWSCredentials credentials, RegionEndpoint region)
        {
        }

        public Task<SignUpResponse> SignUpAsync(SignUpRequest request)
        {
            return Task.Run(() =>
            {
                new UserPoolStore(request.ClientId).SignUp(request.Username, request.Password, request.UserAttributes);
                return new SignUpResponse();
            });
        }

        public ConfirmSignUpResponse ConfirmSignUp(ConfirmSignUpRequest request)
        {
            new UserPoolStore(request.ClientId).ConfirmSignUp(request.Username, request.ConfirmationCode);
            return new ConfirmSignUpResponse();
        }
    }
}
