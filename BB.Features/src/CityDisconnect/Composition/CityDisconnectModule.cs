/*
 * Registers the services and views that handle a city disconnect: round processing settings, the
 * disconnect and reward commands, pending round result processing, and the refund and
 * last-round-results popups with their factories and views. Most registrations use the container's
 * default lifetime; the pending result processor and the pending data holder are scoped to the
 * Authenticated lifetime scope.
 */
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.Views;
using Ioc;

namespace BB.Features.CityDisconnect.Composition
{
    internal class CityDisconnectModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IRoundProcessingSettings, RoundProcessingSettings>();
            builder.Register<ICityDisconnectCommand, CityDisconnectCommand>();
            builder.Register<IProcessPendingRewardsCommand, ProcessPendingRewardsCommand>();
            builder.Register<IProcessRoundCommand, ProcessRoundCommand>();
            // One registration exposed under three interfaces, so within a scope tagged
            // Authenticated the same instance handles check-updates responses and produces both
            // round result and refund events.
            builder.Register<BingoPendingResultUpdateProcessor>()
                .As<IRoundResultEventProducer>()
                .As<ICheckUpdatesResponseProcessor>()
                .As<IRefundEventProducer>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            // Shares one pending data holder per Authenticated scope, matching the lifetime of the
            // processor above.
            builder.Register<IRoundPendingDataHolder, RoundPendingDataHolder>().InstancePerMatchingLifetimeScope("Authenticated");
            // RegisterContentView entries bind popup and view interfaces to their view classes;
            // the other entries bind plain services.
            builder.RegisterContentView<Views.Generic.IDisconnectPopup, Views.Generic.DisconnectPopup>();
            builder.Register<Popups.ICreateRoundRefundPopupCommand, Popups.CreateRoundRefundPopupCommand>();
            builder.Register<Popups.IShowLastRoundResultsPopupCommand, Popups.ShowLastRoundResultsPopupCommand>();
            builder.Register<Popups.IRoundResultPopupFactory, Popups.RoundResultPopupFactory>();
            builder.Register<Popups.ILastRoundResultsPopupAnimationFactory, Popups.LastRoundResultsPopupAnimationFactory>();
            builder.RegisterContentView<Popups.View.IRoundRefundPopup, Popups.View.RoundRefundPopup>();
            builder.RegisterContentView<Popups.View.ILastRoundResultsPopup, Popups.View.LastRoundResultsPopup>();
            // The extended last-round-results popup has its own factory, data model factory, show
            // command, views and collection item backgrounds.
            builder.Register<Popups.LastRoundResultsExtended.ILastRoundResultsExtendedPopupFactory, Popups.LastRoundResultsExtended.LastRoundResultsExtendedPopupFactory>();
            builder.Register<Popups.LastRoundResultsExtended.Common.IRoundResultsExtendedDataModelFactory, Popups.LastRoundResultsExtended.Common.RoundResultsExtendedDataModelFactory>();
            builder.Register<Popups.LastRoundResultsExtended.IShowLastRoundResultsExtendedPopupCommand, Popups.LastRoundResultsExtended.ShowLastRoundResultsExtendedPopupCommand>();
            builder.RegisterContentView<Popups.LastRoundResultsExtended.Views.ILastRoundResultsExtendedPopup, Popups.LastRoundResultsExtended.Views.LastRoundResultsExtendedPopup>();
            builder.RegisterContentView<Popups.LastRoundResultsExtended.Views.IRoundResultExtendedTemplateView, Popups.LastRoundResultsExtended.Views.RoundResultExtendedTemplateView>();
            builder.Register<Popups.LastRoundResultsExtended.CollectionItemBackground.ICollectionBackgroundViewFactory, Popups.LastRoundResultsExtended.CollectionItemBackground.CollectionBackgroundViewFactory>();
            builder.RegisterContentView<Popups.LastRoundResultsExtended.CollectionItemBackground.ICollectionItemBackgroundView, Popups.LastRoundResultsExtended.CollectionItemBackground.CollectionItemBackgroundView>();
            builder.Register<ICityDisconnectRewardsHandler, CityDisconnectRewardsHandler>();

        }
    }
}
