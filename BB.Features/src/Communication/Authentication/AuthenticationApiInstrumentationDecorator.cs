/*
 * Wraps another IAuthenticationApi and, before each authenticate or merge call, records in the
 * AmbientContext whether the login was automatic. It then forwards the call unchanged and returns
 * the inner task as is. The context update happens synchronously before delegation, so anything
 * the inner call reads from AmbientContext already sees the new flag.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.Communication.Authentication
{
    public class AuthenticationApiInstrumentationDecorator : IAuthenticationApi
    {
        private readonly IAuthenticationApi _instance;
        private readonly AmbientContext _ambientContext;

        public AuthenticationApiInstrumentationDecorator(IAuthenticationApi instance, AmbientContext ambientContext)
        {
            _instance = instance;
            _ambientContext = ambientContext;
        }

        public Task<AuthenticationResponse> AuthenticateAsync(AuthenticationData authenticationData,
            CancellationToken token)
        {
            UpdateInstrumentationContext(authenticationData);
            return _instance.AuthenticateAsync(authenticationData, token);
        }

        public Task<AuthenticationResponse> MergeAsync(
            AuthenticationData authenticationData,
            AccountDto mergeTo,
            CancellationToken token)
        {
            UpdateInstrumentationContext(authenticationData);
            return _instance.MergeAsync(authenticationData, mergeTo, token);
        }

        /// <summary>
        /// Maps the boolean to 1 or 0 for the context. It reads LoginData.AutoConnected, so a null
        /// LoginData throws here before the inner API is reached.
        /// </summary>
        private void UpdateInstrumentationContext(AuthenticationData authenticationData)
        {
            _ambientContext.SetIsAutoConnection(authenticationData.LoginData.AutoConnected ? 1 : 0);
        }
    }
}
