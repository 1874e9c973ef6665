/*
 * Returns the authentication context registered in the container under the given login mode as its
 * key; which class that is depends on the registrations.
 */
using BB.Features.Communication;
using Ioc;

namespace BB.App.Login
{
    public class AuthenticationContextFactory : IAuthenticationContextFactory
    {
        private readonly IContainer _resolver;

        public AuthenticationContextFactory(IContainer resolver)
        {
            _resolver = resolver;
        }

        public IAuthenticationContext CreateContext(LoginMode type)
        {
            return _resolver.ResolveKeyed<IAuthenticationContext>(type);
        }
    }
}
