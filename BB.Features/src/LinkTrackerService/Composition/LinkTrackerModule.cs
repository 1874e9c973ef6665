/*
 * Registers the link tracker API, service and settings implementations against their interfaces
 * with the container builder.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.LinkTrackerService.Composition
{
    internal class LinkTrackerModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ILinkTrackerApi, LinkTrackerApi>();
            builder.Register<ILinkTrackerService, LinkTrackerService>();
            builder.Register<ILinkTrackerSettings, LinkTrackerSettings>();
        }
    }
}
