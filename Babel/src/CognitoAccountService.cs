/*
 * Wraps Amazon Cognito user-pool calls for sign-up, code confirmation, SRP sign-in and the
 * forgot-password reset. Beyond the pool id, client id and URL fields, no state is shared between
 * calls; each Cognito call builds its own provider with anonymous credentials in the APNortheast2
 * region. Sign-up is followed by ConfirmSignUpAsync with the code sent to the user, and
 * GetUserAsync must run before ConfirmForgotPasswordAsync, which needs the code it sends. Failures
 * from sign-up and sign-up confirmation are rewrapped as LookupException.
 */
using Amazon;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Extensions.CognitoAuthentication;
using Amazon.Runtime;
using Seldevik.Babel.Properties;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AttributeType = Amazon.CognitoIdentityProvider.Model.AttributeType;
using AuthFlowResponse = Amazon.Extensions.CognitoAuthentication.AuthFlowResponse;

internal class CognitoAccountService
{
    // 사용자 풀리스트, aws console에서 가져옴
    private string _user_pool_id = "YOUR_USER_POOL_ID";
    private string _client_id = "YOUR_CLIENT_ID";

    private string _tocken_auth = "https://auth.example";
    private string _redirect_uri = "https://app.example";

    public CognitoAccountService()
    {
    }

    // 로그인 URL (https://docs.aws.amazon.com/ko_kr/cognito/latest/developerguide/token-endpoint.html)
    internal string Describe()
    {
        // Arguments are indexed out of order, so {2} is the client id and {1} the redirect URI:
        // with auth "A", redirect "R" and client "C" the result is
        // "A/login?response_type=token&client_id=C&redirect_uri=R". Values are inserted without
        // URL encoding.
        return string.Format("{0}/login?response_type=token&client_id={2}&redirect_uri={1}", _tocken_auth, _redirect_uri, _client_id);
    }

    /// <summary>
    ///  신규 유저 # username: 사용자 이름, password: 패스워드, email&nickname&phone : attribute
    /// </summary>
    internal async Task SignUpAsync(string username, string phone, string password, string nickname, string email)
    {
        var provider = new AmazonCognitoIdentityProviderClient(new AnonymousAWSCredentials(), RegionEndpoint.APNortheast2);

        var signUpRequest = new SignUpRequest()
        {
            Username = username,
            Password = password,
            UserAttributes = new List<AttributeType>()
            {
                new AttributeType { Name = CognitoAttribute.Email.AttributeName, Value = email },
                new AttributeType { Name = CognitoAttribute.Name.AttributeName, Value = nickname },
                new AttributeType { Name = CognitoAttribute.PhoneNumber.AttributeName, Value = phone }
            },
            ClientId = _client_id
        };

        // The UsernameExistsException clause must stay above the general one, because C# rejects a
        // catch already covered by an earlier clause; any other failure keeps only its message
        // text.
        try
        {
            await provider.SignUpAsync(signUpRequest);
        }
        catch (UsernameExistsException)
        {
            throw new LookupException(Resources.Auth_UsernameExists);
        }
        catch (Exception e)
        {
            throw new LookupException(e.Message);
        }
    }

    /// <summary>
    /// <br> 로그인 (연결된 클라우드 상태인지 체크 / 후 유저 반납)
    /// </summary>
    internal async Task<CognitoUser> SignInAsync(string id, string pw)
    {
        AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(new AnonymousAWSCredentials(), RegionEndpoint.APNortheast2);
        CognitoUserPool userPool = new CognitoUserPool(_user_pool_id, _client_id, provider);
        CognitoUser user = new CognitoUser(id, _client_id, userPool, provider);

        InitiateSrpAuthRequest authRequest = new InitiateSrpAuthRequest()
        {
            Password = pw
        };

        // The library runs both SRP exchanges inside this call; wrong credentials or an unknown
        // user throw from here unwrapped, unlike the LookupException used by sign-up.
        AuthFlowResponse authResponse = await user.StartWithSrpAuthAsync(authRequest).ConfigureAwait(false);

        // When Cognito answers with a challenge, such as a required new password, instead of
        // tokens, AuthenticationResult is null and the caller gets null rather than an exception.
        return authResponse.AuthenticationResult != null ? user : null;
    }

    /// <summary>
    ///  이메일 인증 코드 확인 (이메일로 받은 코드 확인 후 인증 가능)
    /// </summary>
    internal async Task ConfirmSignUpAsync(string username, string code)
    {
        var request = new ConfirmSignUpRequest()
        {
            Username = username,
            ConfirmationCode = code,
            ClientId = _client_id
        };
        var provider = new AmazonCognitoIdentityProviderClient(new AnonymousAWSCredentials(), RegionEndpoint.APNortheast2);

        try
        {
            // Success is signalled only by the absence of an exception; the response itself is
            // discarded.
            provider.ConfirmSignUp(request);
        }
        catch (AliasExistsException)
        {
            throw new LookupException(Resources.Auth_AliasExists);
        }
        catch (CodeMismatchException)
        {
            // A wrong or expired confirmation code lands here, so callers can tell it apart from
            // other errors by the resource message.
            throw new LookupException(Resources.Auth_CodeMismatch);
        }
        catch (Exception e)
        {
            throw new LookupException(e.Message);
        }
    }

    // confirmationCode -> 유저 이메일로 전송되는 코드
    internal async Task<CognitoUser> ConfirmForgotPasswordAsync(string username, string confirmationCode, string password)
    {
        AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(new AnonymousAWSCredentials(), RegionEndpoint.APNortheast2);

        var userPool = new CognitoUserPool(_user_pool_id, _client_id, provider);

        var user = new CognitoUser(username, _client_id, userPool, provider);

        // The code must be the one delivered after GetUserAsync; a mismatch throws from here
        // without being wrapped.
        await user.ConfirmForgotPasswordAsync(confirmationCode, password);

        return user;
    }

    /// <summary> 비밀번호 잃어버림 (이메일에 코드값 전송) </summary>
    internal async Task<CognitoUser> GetUserAsync(string username)
    {
        AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(new AnonymousAWSCredentials(), RegionEndpoint.APNortheast2);

        var userPool = new CognitoUserPool(_user_pool_id, _client_id, provider);

        var user = new CognitoUser(username, _client_id, userPool, provider);

        // Asks Cognito to send a reset code to the user; despite the method name, no user details
        // are fetched, and the returned object carries only the username and pool for later calls.
        await user.ForgotPasswordAsync();

        return user;
    }
}
