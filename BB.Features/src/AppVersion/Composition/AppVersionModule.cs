/*
 * Registers VersionInStoreUpdateResponseProcessor as the container's
 * ICheckUpdatesResponseProcessor, so that check-updates responses update GameSession.
 */
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.AppVersion.Composition
{
    internal class AppVersionModule : ICompositionModule
    {
        public void Load( ContainerBuilder container )
        {
            container.Register< ICheckUpdatesResponseProcessor, VersionInStoreUpdateResponseProcessor >();
        }
    }
}
