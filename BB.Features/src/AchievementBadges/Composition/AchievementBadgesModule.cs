/*
 * Registers the badge profile view model factory, the path resolver, the badge factory and the
 * check-updates processor.
 */
using BB.Features.AchievementBadges.Profile;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.AchievementBadges.Composition 
{
	internal class AchievementBadgesModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IAchievementBadgeProfileViewModelsFactory, AchievementBadgeProfileViewModelsFactory>();
            builder.Register<IAchievementBadgePathResolver, AchievementBadgePathResolver>();
            builder.Register<IAchievementBadgeFactory, AchievementBadgeFactory>();
            // Scoping the processor to the matching "Authenticated" lifetime scope gives one
            // instance per such scope. It therefore resolves only inside one.
            builder.Register<ICheckUpdatesResponseProcessor, AchievementBadgesUpdateProcessor>().InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
