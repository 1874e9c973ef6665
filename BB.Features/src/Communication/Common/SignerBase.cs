/*
 * Shared signer base: AuthKey comes from the injected provider and each subclass supplies Sign, so
 * a signer also serves as an auth key provider.
 */
namespace BB.Features.Communication.Common
{
    public abstract class SignerBase : ISigner, IAuthKeyProvider
    {
        private readonly IAuthKeyProvider _authKeyProvider;

        public string AuthKey => _authKeyProvider.AuthKey;
        
        protected SignerBase(IAuthKeyProvider authKeyProvider)
        {
            _authKeyProvider = authKeyProvider;
        }
        
        public abstract string Sign(string data);
    }
}
