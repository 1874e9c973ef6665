/*
 * Registers the special-events pieces with the container: API, communication service, fetch
 * command, converter and open command. It also registers one handler per event model kind, the
 * resource path resolver, and the featured-dock item builder.
 */
using BB.Features.Composition.Infra;
using BB.Features.SpecialEvents.Common;
using BB.Features.SpecialEvents.Communication;
using BB.Features.SpecialEvents.Handlers;
using BB.Features.SpecialEvents.Infrastructure;
using Ioc;

namespace BB.Features.SpecialEvents
{
    public class SpecialEventsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<ISpecialEventsApi, SpecialEventsApi>();
            container.Register<ISpecialEventsCommunicationService, SpecialEventsCommunicationService>();
            container.Register<IGetActiveSpecialEventsCommand, GetActiveSpecialEventsCommand>();
            container.Register<ISpecialEventsConverter, SpecialEventsConverter>();
            container.Register<IOpenAvailableSpecialEventCommand, OpenAvailableSpecialEventCommand>();

            // Four handlers share the ISpecialEventHandler interface. Each of the four model
            // subtypes the converter creates passes CanOpen in exactly one of them.
            container.Register<ISpecialEventHandler, MetaChallengeEventHandler>();
            container.Register<ISpecialEventHandler, PlayerTournamentEventHandler>();
            container.Register<ISpecialEventHandler, SaveUpGameEventHandler>();
            container.Register<ISpecialEventHandler, PvpEventHandler>();

            // A stateless resolver that returns a constant path.
            container.Register<ISpecialEventsResourcesPathResolver, SpecialEventsResourcesPathResolver>();

            container.RegisterForDecorating<ISpecialEventsFeaturedDocksItemBuilder, SpecialEventsFeaturedDocksItemBuilder>();
        }
    }
}
