/*
 * Registers the services, controllers, views, commands and components that make up the opened
 * quests screen. The screen context is one instance per matching "Quests.Scope" lifetime scope, so
 * the path resolver and other consumers inside that scope share the same view config. Views and
 * components are marked externally owned, so the container does not dispose of them and their
 * owners must.
 */
using BB.Features.Composition.Infra;
using BB.Features.QuestsV2.QuestsScreen.Commands;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Communication;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Commands;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components;
using BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab;
using BB.Features.QuestsV2.QuestsScreen.Views;
using BB.Features.QuestsV2.QuestsScreen.Views.Components;
using BB.Features.QuestsV2.QuestsScreen.Views.ErrorPopup;
using Ioc;

namespace BB.Features.QuestsV2.QuestsScreen.Composition
{
    internal class QuestsScreenMetaModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // One context per scope is what lets a view config set on the context be seen by the
            // path resolver in the same scope.
            container
                .Register<IQuestsScreenContext, QuestsScreenContext>()
                .InstancePerMatchingLifetimeScope("Quests.Scope");

            // One registration serves both interfaces, so screen paths and required bundle ids
            // come from the same resolver.
            container
                .Register<QuestsScreenPathResolver>()
                .As<IQuestsScreenPathResolver>()
                .As<IQuestsBundleIdProvider>();

            container.Register<IQuestsScreenViewsFactory, QuestsScreenViewsFactory>();

            // Controllers go through the dedicated RegisterController helper rather than plain
            // registration.
            container.RegisterController<QuestsScreenController>();
            container.RegisterController<DailyQuestsTabController>();
            container.RegisterController<RewardsTabController>();
            container.RegisterController<ResetTimerController>();

            // Externally owned: the container will not dispose of this view when its scope ends.
            container
                .Register<IQuestsScreenView, QuestsScreenView>()
                .ExternallyOwned();

            container
                .Register<IQuestsDataLoadingErrorPopup, QuestsDataLoadingErrorPopup>()
                .ExternallyOwned();

            container
                .Register<IResetTimerComponent, ResetTimerComponent>()
                .ExternallyOwned();

            container
                .Register<IQuestTileProgressBarComponent, QuestTileProgressBarComponent>()
                .ExternallyOwned();

            container.Register<IQuestsScreenPreloadResourcesCommand, QuestsScreenPreloadResourcesCommand>();
            container.Register<IGetQuestsScreenTabDataCommand, GetQuestsScreenTabDataCommand>();
            container.Register<IPreloadQuestsScreenTabResourcesCommand, PreloadQuestsScreenTabResourcesCommand>();
            container.Register<IShowQuestsDataLoadingErrorPopupCommand, ShowQuestsDataLoadingErrorPopupCommand>();

            // These three form the request chain: the communication service calls the API and
            // passes each response to the converter.
            container.Register<IQuestsScreenApi, QuestsScreenApi>();
            container.Register<IQuestsScreenConverter, QuestsScreenConverter>();
            container.Register<IQuestsScreenCommunicationService, QuestsScreenCommunicationService>();

            container.Register<IPreloadDailyTabResourcesCommand, PreloadDailyTabResourcesCommand>();
            container.Register<IGetDailyTabDataAndPreloadResourcesCommand, GetDailyTabDataAndPreloadResourcesCommand>();

            container.Register<IDailyQuestsTileBindingFactory, DailyQuestsTileBindingFactory>();

            container
                .Register<IDailyQuestsTableComponent, DailyQuestsTableComponent>()
                .ExternallyOwned();

            container
                .Register<IDailyTileView, DailyTileView>()
                .ExternallyOwned();

            container
                .Register<IDailyTabComponent, DailyTabComponent>()
                .ExternallyOwned();

            container
                .Register<IDailyQuestTilePresenter, DailyQuestTilePresenter>()
                .ExternallyOwned();
        }
    }
}
