/*
 * Registers the city events services with the container. The update processor is registered under
 * all the interfaces it implements, bound to the game thread environment and scoped to the
 * "Authenticated" lifetime scope. The repository is registered as one shared instance. The
 * provider and the icon factory are registered against their interfaces.
 */
using Ioc;
using BB.Features.CityEvents.Icons;
using BB.Features.Composition.Infra;

namespace BB.Features.CityEvents.Composition
{
    internal class CityEventsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container
                .Register<CityEventsUpdateProcessor>()
                .AsImplementedInterfaces()
                .WithThreadEnvironment(BB.Environment.Threads.Game)
                .InstancePerMatchingLifetimeScope("Authenticated");
            
            container.Register<CityEventsRepository>()
                .AsImplementedInterfaces()
                .SingleInstance();
            
            container.Register<ICityEventsProvider, CityEventsProvider>();
            
            container.Register<ICityEventIconFactory, CityEventIconFactory>();
        }
    }
}
