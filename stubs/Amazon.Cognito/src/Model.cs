// Stand-in for AWSSDK.CognitoIdentityProvider's request, response and error types (not served
// here): the members Babel uses; the local user store raises the base error for any other failure.
using System.Collections.Generic;
using Amazon.Runtime;

namespace Amazon.CognitoIdentityProvider.Model
{
    public class AttributeType
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class SignUpRequest
    {
        public string ClientId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public List<AttributeType> UserAttributes { get; set; } = new List<AttributeType>();
    }

    public class SignUpResponse
    {
    }

    public class ConfirmSignUpRequest
    {
        public string ClientId { get; set; }
        public string Username { get; set; }
        public string ConfirmationCode { get; set; }
    }

    public class ConfirmSignUpResponse
    {
    }

    /// <summary>
    /// Empty here, though the SDK's type carries the access, ID and refresh tokens. A sign-in
    /// through this code gives no tokens at all.
    /// </summary>
    public class AuthenticationResultType
    {
    }

    public class AmazonCognitoIdentityProviderException : AmazonServiceException
    {
        public AmazonCognitoIdentityProviderException(string message) : base(message) { }
    }

    public class UsernameExistsException : AmazonCognitoIdentityProviderException
    {
        public UsernameExistsException(string message) : base(message) { }
    }

    public class AliasExistsException : AmazonCognitoIdentityProviderException
    {
        public AliasExistsException(string message) : base(message) { }
    }

    public class CodeMismatchException : AmazonCognitoIdentityProviderException
    {
        public CodeMismatchException(string message) : base(message) { }
    }
}
