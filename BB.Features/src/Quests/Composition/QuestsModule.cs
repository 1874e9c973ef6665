/*
 * Registers the quests feature's services, controllers, popups, views and commands in the IoC
 * container. The repository, the quest DTO collector, the complete-popup factory and the event
 * aggregator each get one instance per matching Authenticated lifetime scope. Those four therefore
 * share state within that scope. Registrations without a scope setting use the container's default
 * lifetime.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.Communication;
using BB.Features.Communication.Quests;
using BB.Features.Communication.User.Dto;
using BB.Features.Infra;
using BB.Features.Quests.Commands;
using BB.Features.Quests.Common;
using BB.Features.Quests.Controllers;
using BB.Features.Quests.Features;
using BB.Features.Quests.Views;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.Utils;
using Ioc;

namespace BB.Features.Quests.Composition
{
    internal class QuestsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IQuestsRepository, QuestsRepository>().InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            // QuestsCollector is exposed only as the request collector for quest DTOs, not under
            // its own type.
            container.Register<QuestsCollector>().As<IRequestCollector<QuestDto>>().InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<IQuestDataValidator, QuestDataValidator>();
            container.Register<IQuestDtoConverter, QuestDtoConverter>();
            
            container.Register<IQuestsDescriptionViewFactory, QuestsDescriptionViewFactory>();
            
            // ExternallyOwned leaves disposal to the owner. The ICountdown argument is resolved by
            // the name DailyBonusModule; QuestsIconController watches that countdown to recheck
            // its button.
            container.Register<QuestsIconController>().ExternallyOwned().WithResolveNamedParameter(typeof(ICountdown), "DailyBonusModule");
            container.RegisterController<QuestsController>();
            container.RegisterController<QuestCompleteController>();
            
            container.Register<IQuestCompletePopUpFactory, QuestCompletePopUpFactory>().InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);

            container.Register<ICheckQuestUpdatesCommand, CheckQuestUpdatesCommand>();

            container.Register<IFeatureControllerFactory, QuestCompleteFeatureControllerFactory>();
            container.Register<IQuestCompleteApiCallActionHandler, QuestCompleteApiCallActionHandler>();

            container.Register<IQuestApi, QuestApi>();
            container.Register<IQuestTilePathResolver, QuestTilePathResolver>();

            // ExternallyOwned so the container does not dispose these views; QuestsTableModel
            // disposes the ones it holds.
            container.Register<IQuestDescriptionView, QuestDescriptionView>().ExternallyOwned();
            container.RegisterContentView<IQuestRewardsFrame, QuestRewardsFrame>();
            container.RegisterContentView<IQuestCompletePopUp, QuestCompletePopUp>();
            container.RegisterContentView<IQuestsButtonView, QuestsButtonView>();
            container.RegisterContentView<IQuestsPopupView, QuestsPopupView>();

            container.Register<IOpenQuestsCommand, OpenQuestsCommand>();
            container.Register<IMapPanelFeatureLauncher, QuestsMapPanelFeatureLauncher>();
            container.Register<IQuestMainImageRegistrar, QuestMainImageRegistrar>();
            // Registered under its concrete type, which QuestsIconController takes directly.
            container.Register<QuestsEventAggregator>().InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<IQuestModeIndicatorComponent, QuestModeIndicatorComponent>();
        }
    }
}
