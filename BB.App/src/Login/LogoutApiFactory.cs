/*
 * Picks the logout API for a login mode, falling back to the default registration.
 */
using BB.Features.Communication;
using Ioc;

namespace BB.App.Login
{
    public class LogoutApiFactory : ILogoutApiFactory
    {
        private readonly IContainer _resolver;

        public LogoutApiFactory(IContainer resolver)
        {
            _resolver = resolver;
        }

        public ILogoutApi CreateApi(LoginMode type)
        {
            // A keyed registration for this mode is preferred; otherwise the unkeyed ILogoutApi is
            // resolved.
            return _resolver.TryResolveKeyed<ILogoutApi>(type) ?? _resolver.Resolve<ILogoutApi>();
        }
    }
}
