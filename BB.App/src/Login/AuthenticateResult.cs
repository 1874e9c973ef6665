/*
 * Pairs the authentication data sent to the server with the server's response, and copies the
 * response's state into AccountStatus for AuthenticateCommand to switch on.
 */
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Model;

namespace BB.App.Login
{
    public class AuthenticateResult
    {
        public readonly AuthenticationData AuthenticationData;
        public readonly AuthenticationResponse AuthenticationResponse;
        public readonly AccountStatus AccountStatus;

        public AuthenticateResult(AuthenticationData authenticationData, AuthenticationResponse authenticationResponse)
        {
            AuthenticationData = authenticationData;
            AuthenticationResponse = authenticationResponse;
            // Reading state here requires a non-null response.
            AccountStatus = authenticationResponse.state;
        }
    }
}
