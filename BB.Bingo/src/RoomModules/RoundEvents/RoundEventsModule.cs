/*
 * Registers the round events room module with the container: a module controller factory, the
 * module controller, one shared info provider, the event badge controllers, and the promo badge
 * controllers with their path resolvers, view factories and presenters, plus a set of content
 * views. Each registration marked WithResolveNamedParameter takes the keyed registration for one
 * constructor parameter type instead of the default one. Everything else resolves with default
 * lookup.
 */
namespace BB.Bingo.RoomModules.RoundEvents
{
    using BB.Bingo.Room.Common.Layout;
    using BB.Bingo.Room.Modules.Common;
    using BB.Bingo.RoomModules.RoundEvents.Common;
    using BB.Bingo.RoomModules.RoundEvents.EventsBadge;
    using BB.Bingo.RoomModules.RoundEvents.Promo;
    using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
    using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound;
    using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
    using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
    using BB.Features.Badges.Common;
    using BB.Features.Composition.Infra;
    using Ioc;

    internal class RoundEventsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The factory is generic over the controller and the info provider types, so changing
            // either type argument changes what the room's module factory works with.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<RoundEventsModuleController, IRoundEventsInfoProvider>>();

            // The controller's IBingoRoomLayoutView parameter comes from the registration keyed
            // "BingoRoomLayout"; RoundPromoTimerBadgeController and PromoBadgesController below
            // take it the same way.
            builder.RegisterController<RoundEventsModuleController>()
                   .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // One provider serves both as IRoundEventsInfoProvider and as IModuleCollector, and
            // one instance is kept per lifetime scope tagged "Bingo", so every lookup of either
            // type in that scope gets the same object.
            builder.Register<IRoundEventsInfoProvider, RoundEventsInfoProvider>()
                   .As<IModuleCollector>()
                   .InstancePerMatchingLifetimeScope("Bingo");

            // All event badge controllers take the badge view factory named
            // "BingoBadgeViewFactory": the room's, which gives the Bff badges while the Bff module is active.
            builder.Register<IBadgeViewFactory, EventsBadge.Common.RoomBadgeViewFactory>().Keyed("BingoBadgeViewFactory");
            builder.RegisterController<RoundEventsBadgeController>()
                   .WithResolveNamedParameter(typeof(IBadgeViewFactory), "BingoBadgeViewFactory");
            builder.RegisterController<FeatureEventsBadgeController>()
                   .WithResolveNamedParameter(typeof(IBadgeViewFactory), "BingoBadgeViewFactory");
            // Unlike the badge controllers around it, this factory takes no named parameter.
            builder.Register<EventsBadge.Common.IEventsInfoViewsFactory, EventsBadge.Common.EventsInfoViewsFactory>();
            builder.RegisterController<FreeRoundBadgeController>()
                   .WithResolveNamedParameter(typeof(IBadgeViewFactory), "BingoBadgeViewFactory");
            builder.RegisterController<QuestsBadgeController>()
                   .WithResolveNamedParameter(typeof(IBadgeViewFactory), "BingoBadgeViewFactory");
            builder.RegisterController<SaleBadgeController>()
                   .WithResolveNamedParameter(typeof(IBadgeViewFactory), "BingoBadgeViewFactory");
            builder.RegisterController<BoostsBadgeController>()
                   .WithResolveNamedParameter(typeof(IBadgeViewFactory), "BingoBadgeViewFactory");

            // Pre-round, round and mini-game promo badges each get a path resolver and a view
            // factory, all with default lookup.
            builder.Register<IPreRoundPromoPathResolver, PreRoundPromoPathResolver>();
            builder.Register<IPreRoundPromoViewFactory, PreRoundPromoViewFactory>();
            builder.RegisterController<PreRoundPromoTimerBadgeController>();
            // Only the round promo timer controller needs the room layout; the pre-round timer
            // controller above resolves with defaults.
            builder.RegisterController<RoundPromoTimerBadgeController>()
                   .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IPromoBadgePathResolver, PromoBadgePathResolver>();
            builder.Register<IPromoBadgeViewFactory, PromoBadgeViewFactory>();
            // The two promo presenters, the promo badge view and the badge holder view are
            // registered as externally owned, which leaves their disposal to the code that
            // resolves them rather than to the container.
            builder.Register<IRoundPromoBadgeViewPresenter, RoundPromoTimerViewPresenter>()
                   .ExternallyOwned();
            builder.Register<IPreRoundPromoBadgeViewPresenter, PreRoundPromoBadgeViewPresenter>()
                   .ExternallyOwned();
            builder.Register<IMiniGamePromoPathResolver, MiniGamePromoPathResolver>();
            builder.Register<IMiniGamePromoViewFactory, MiniGamePromoViewFactory>();
            builder.Register<IContentPromoBadgeView, PromoBadgeView>()
                   .ExternallyOwned();
            // Any request for IBadgeHolderView gets the pre-round promo timer holder view.
            builder.Register<IBadgeHolderView, PreRoundPromoTimerBadgeHolderView>()
                   .ExternallyOwned();

            builder.RegisterController<PromoBadgesController>()
                   .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            
            builder.RegisterContentView<EventsBadge.Common.Views.IBffQuestBadgeView, EventsBadge.Common.Views.BffQuestBadgeView>();
            builder.RegisterContentView<EventsBadge.Common.Views.IBffBoostBadgeView, EventsBadge.Common.Views.BffBoostBadgeView>();
            builder.RegisterContentView<EventsBadge.Common.Views.IBffFreeRoundBadgeView, EventsBadge.Common.Views.BffFreeRoundBadgeView>();
            builder.RegisterContentView<EventsBadge.Common.Views.IBffRoomEventBadgeView, EventsBadge.Common.Views.BffRoomEventBadgeView>();

            // The select-bundle rack's events info view and tooltip live in the pre-game rack
            // namespace but are registered here alongside the round event views.
            builder.RegisterContentView<RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views.ISelectBundleRackEventsInfoView, RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views.SelectBundleRackEventsInfoView>();
            builder.RegisterContentView<RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views.IEventsTooltip, RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views.EventsTooltip>();
        }
    }
}
