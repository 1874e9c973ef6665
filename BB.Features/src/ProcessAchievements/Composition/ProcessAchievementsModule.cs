/*
 * Registers the achievements API, the command and the cities-to-check facade. Only the facade is
 * scoped per Authenticated lifetime scope, so commands resolved within one such scope share its
 * handled and processed marks.
 */
using BB.Features.Composition.Infra;
using BB.Features.ProcessAchievements.Communication;
using Ioc;

namespace BB.Features.ProcessAchievements.Composition
{
    internal class ProcessAchievementsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IProcessAchievementsApi, ProcessAchievementsApi>();
            container.Register<ICitiesToCheckInventoryFacade, CitiesToCheckInventoryFacade>().InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IProcessAchievementsCommand, ProcessAchievementsCommand>();
        }
    }
}
