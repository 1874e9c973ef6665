/*
 * Registers the game-link services in the container: the action converter, the dependency
 * resolver, the action preloader and the component action factory.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.GameLinks.Preloading;
using BB.Features.FeaturedSystem.Preloading;
using Ioc;
using static Ioc.ContainerBuilderExtensions;

namespace BB.Features.FeaturedSystem.GameLinks
{
    internal class GameLinksModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IGameLinkActionConverter, GameLinkActionConverter>();
            container.Register<IGameLinkDependenciesResolver, GameLinkDependenciesResolver>();
            
            container.Register<IFeatureActionPreloader, GameLinkActionPreloader>();
            // The action factory gets one instance per lifetime scope tagged "Authenticated"; the
            // other registrations keep the builder's default lifetime.
            container.Register<IComponentActionFactory, GameLinkActionFactory>()
                .InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
