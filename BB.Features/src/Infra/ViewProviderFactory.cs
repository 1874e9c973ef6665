/*
 * Resolves an IViewProvider<T> from the container on each Create call; what comes back, and
 * whether it is shared, depends on the container registrations.
 */
using Ioc;
using BB.Assets;

namespace BB.Features.Infra
{
    public class ViewProviderFactory : IViewProviderFactory
    {
        private readonly IContainer _resolver;

        public ViewProviderFactory(IContainer resolver)
        {
            _resolver = resolver;
        }
        public IViewProvider<T> Create<T>() where T : IContentView
        {
            return _resolver.Resolve<IViewProvider<T>>();
        }
    }
}
