/*
 * Registers the collection pass feature's services, views and controllers in the container.
 * Storage, manager, communication service, path resolver and server data provider are scoped to
 * the matching "Authenticated" lifetime scope, so within one such scope they share a single
 * instance and state. Analytics is a single instance, and popups and views are externally owned so
 * the controllers that use them dispose them.
 */
using BB.Features.CollectionPass.Common;
using BB.Features.CollectionPass.Common.Communication.Analytics;
using BB.Features.CollectionPass.Common.Communication.Api;
using BB.Features.CollectionPass.Common.Communication.Services;
using BB.Features.CollectionPass.ConfirmationPopup;
using BB.Features.CollectionPass.ConfirmationPopup.Popup;
using BB.Features.CollectionPass.ExpiredPopup;
using BB.Features.CollectionPass.ExpiredPopup.Popup;
using BB.Features.CollectionPass.Indication;
using BB.Features.CollectionPass.InventoryWidget;
using BB.Features.CollectionPass.InventoryWidget.Views;
using BB.Features.CollectionPass.TutorialPopup;
using BB.Features.CollectionPass.TutorialPopup.Popup;
using BB.Features.CollectionPass.UseAnimation.Views;
using BB.Features.CollectionPass.WinningPopup;
using BB.Features.CollectionPass.WinningPopup.Popup;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.CollectionPass.Composition
{
    public class CollectionPassModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Commands get no explicit lifetime here and use the container's default.
            builder.Register<IHandleCollectionPassRewardsCommand, HandleCollectionPassRewardsCommand>();
            builder.Register<ICollectionPassTutorialPopupCommand, CollectionPassTutorialPopupCommand>();
            builder.Register<ICollectionPassWinningPopupCommand, CollectionPassWinningPopupCommand>();

            // Scoped to "Authenticated" so that the server data provider and the manager resolved
            // in the same scope see the same pass dictionary.
            builder.Register<ICollectionPassDataStorage, CollectionPassDataStorage>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // The converter holds only a rewards manager factory, so it needs no shared scope.
            builder.Register<ICollectionPassDataConverter, CollectionPassDataConverter>();

            // AsImplementedInterfaces lets ICollectionPassManager and any other interface of the
            // manager resolve to the one scoped instance.
            builder.Register<CollectionPassManager>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<ICollectionPassFactory, CollectionPassFactory>();
            builder.Register<ICollectionPassApi, CollectionPassApi>();
            builder.Register<ICollectionPassCommunicationService, CollectionPassCommunicationService>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<ICollectionPassPathResolver, CollectionPassPathResolver>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<ICollectionPassViewFactory, CollectionPassViewFactory>();
            builder.Register<ICollectionPassRewardViewFactory, CollectionPassRewardViewFactory>();

            builder.Register<ICollectionPassInventoryWidgetPresenter, CollectionPassInventoryWidgetPresenter>();
            // Registered as the request collector for CollectionPassDto, which is how server pass
            // data reaches the storage.
            builder.Register<IRequestCollector<CollectionPassDto>, CollectionPassDataProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            // SingleInstance keeps one analytics object for the container, outside the
            // authenticated scope.
            builder.Register<ICollectionPassAnalytics, CollectionPassAnalytics>().SingleInstance();

            // Controllers are registered through RegisterController; the indication and
            // confirmation controllers take a nested Parameters object.
            builder.RegisterController<CollectionPassIndicationController>();

            // register possibility for views to be externally owned by their controllers
            // if known, that view usually used by single controller as dependency 
            builder.Register<ICollectionPassTutorialPopup, CollectionPassTutorialPopup>().ExternallyOwned();
            // The confirmation controller disposes its popup itself in OnDispose.
            builder.Register<ICollectionPassWinningPopup, CollectionPassWinningPopup>().ExternallyOwned();
            builder.Register<ICollectionPassInventoryWidgetView, CollectionPassInventoryWidgetView>().ExternallyOwned();
            builder.Register<ICollectionPassUseAnimationView, CollectionPassUseAnimationView>().ExternallyOwned();

            builder.Register<ICollectionPassConfirmationPopup, CollectionPassConfirmationPopup>().ExternallyOwned();
            builder.Register<ICollectionPassInventoryTooltipItemView, CollectionPassInventoryTooltipItemView>()
                .ExternallyOwned();
            // Uses the confirmation popup registered above.
            builder.RegisterController<CollectionPassConfirmationController>();
            builder.Register<ICollectionPassExpiredPopup, CollectionPassExpiredPopup>().ExternallyOwned();

            // Uses the expired popup registered above.
            builder.Register<IShowCollectionPassExpirePopupCommand, ShowCollectionPassExpirePopupCommand>();
        }
    }
}
