/*
 * Registers the entry points for opening the quests screen. The opening tab provider is one
 * instance per matching "Authenticated" lifetime scope, while the open command and bootstrapper
 * use the default registration.
 */
using BB.Features.Composition.Infra;
using BB.Features.QuestsV2.QuestsScreen.Commands;
using Ioc;

namespace BB.Features.QuestsV2.QuestsScreen.Composition
{
    internal class QuestsScreenModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IOpenQuestsScreenCommand, OpenQuestsScreenCommand>();
            container.Register<IQuestsScreenBootstrapper, QuestsScreenBootstrapper>();

            container
                .Register<IQuestsScreenOpeningTabProvider, QuestsScreenOpeningTabProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
