/*
 * Registers everything the pre-game rack needs with the container when Load runs. The module
 * controller factory builds PreGameRackModuleController around the info provider, and that
 * provider is shared per "Bingo" scope. Discount providers, the bundle view pool and the tutorial
 * rack view factory are chosen from named priority sets, and this module adds the default or
 * free-round entries to those sets. Controllers that draw into the room get their
 * IBingoRoomLayoutView from the registration named "BingoRoomLayout", and the mods controller gets
 * the "FramePulse" pulser. View interfaces are bound last, through RegisterContentView.
 */
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.Mods;
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Analytics;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views.Components;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.NewSegment;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.NewSegment.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.SelectCard;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper.Views;
using BB.Bingo.RoomBasis.PreGameRack.Tabs;
using BB.Bingo.RoomBasis.PreGameRack.WaitRack.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.PreGameRack
{
    /// <summary>
    /// Wires the pre-game rack: the module controller, the rack's tabs (select bundle or card,
    /// info, wait, new segment, tutorial), the bundle indicator, the rack mods and their views.
    /// </summary>
    internal class PreGameRackModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The factory pairs the module controller with IPreGameRackInfoProvider, so the scoped
            // provider registration below has to stay alongside this one.
            builder.Register<IModuleControllerFactory,
                ModuleControllerFactory<PreGameRackModuleController, IPreGameRackInfoProvider>>();
            // The controller itself is registered so the factory above can resolve it.
            builder.RegisterController<PreGameRackModuleController>();

            // One provider per "Bingo" scope serves both as the rack info source and as a module
            // collector.
            builder.Register<PreGameRackInfoProvider>()
                .As<IPreGameRackInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // Plain interface-to-class bindings follow; each is resolved wherever the rack's
            // controllers and presenters ask for it.
            builder.Register<IPreGameRackPathResolver, PreGameRackPathResolver>();
            builder.Register<IPreGameRackModsProvider, PreGameRackModsProvider>();
            // Taken by priority (BffModule resolves the "BundlesDiscountProvider" set) while the rack's mods make
            // the free-round item available.
            builder.RegisterByPriority<IBundlesDiscountProvider, BundlesFreeRoundDiscountProvider, BundlesDiscountProviderPriority>(
                "BundlesDiscountProvider", BundlesDiscountProviderPriority.FreeRound);
            // The mode discount has a single default provider here, unlike bundle discounts, which
            // go through a priority set.
            builder.Register<IModeDiscountProvider, ModeDiscountDefaultProvider>();
            builder.Register<IPurchaseBundlesInfoAnalytics, PurchaseBundlesInfoAnalytics>();
            // Factories for the bundle indicator view, the rack mods presenter and the rack's
            // views (SelectBundleRackController uses the last one for chest views).
            builder.Register<IPurchaseBundlesIndicatorViewFactory, PurchaseBundlesIndicatorViewFactory>();
            builder.Register<IPurchaseBundlesRackModsPresenter, PurchaseBundlesRackModsPresenter>();
            builder.Register<IPurchaseBundlesRackViewsFactory, PurchaseBundlesRackViewsFactory>();
            // Bingo90 replaces the bundle views and the tutorial rack by priority; the module controller
            // registers their Default items.
            builder.RegisterWithResolveByPriority<IPurchaseBundleViewPool, PurchaseBundleViewPoolPriority>("PurchaseBundleViewPool");
            // Adds the Default pool to that same set; the name must match the one above so this
            // entry is among the candidates.
            builder.RegisterByPriority<IPurchaseBundleViewPool, PurchaseBundleViewPool, PurchaseBundleViewPoolPriority>(
                "PurchaseBundleViewPool", PurchaseBundleViewPoolPriority.Default);
            // Factories for the info tab: booster pages, common pages, bundle info pages, the
            // navigation component and the info rack view.
            builder.Register<IBoostersInfoPagesFactory, BoostersInfoPagesFactory>();
            builder.Register<ICommonInfoPagesFactory, CommonInfoPagesFactory>();
            builder.Register<IPurchaseBundlesInfoPagesFactory, PurchaseBundlesInfoPagesFactory>();
            builder.Register<IInfoRackNavigationComponentFactory, InfoRackNavigationComponentFactory>();
            builder.Register<IInfoRackViewFactory, InfoRackViewFactory>();
            builder.Register<ITutorialRackStepsFactory, TutorialRackStepsFactory>();
            // The set name is nameof(TutorialRackFactoryPriority), so renaming that type renames
            // the set for every registration using the same nameof.
            builder.RegisterWithResolveByPriority<ITutorialRackViewFactory, TutorialRackFactoryPriority>(nameof(TutorialRackFactoryPriority));
            builder.RegisterByPriority<ITutorialRackViewFactory, TutorialRackViewFactory, TutorialRackFactoryPriority>(
                nameof(TutorialRackFactoryPriority), TutorialRackFactoryPriority.Default);
            // Card info, room mods and wait-round header presenters, bound to their single
            // implementations.
            builder.Register<ICardsInfoProvider, CardsInfoProvider>();
            builder.Register<IRoomModsPresenter, RoomModsPresenter>();
            builder.Register<IWaitRoundHeaderPresenter, WaitRoundHeaderPresenter>();
            // These three configuration providers are registered as their concrete classes, so
            // consumers depend on the class types directly.
            builder.Register<PreGameConfigurationsProvider>();
            builder.Register<PurchaseBundlesTabConfigurationsProvider>();
            builder.Register<PreGameRackTabConfigurationsProvider>();
            // The presenter's IBingoRoomLayoutView parameter is filled from the "BingoRoomLayout"
            // registration, the same one the rack controllers below use.
            builder.Register<IPreGameRackEventWidgetWrapPresenter, PreGameRackEventWidgetWrapPresenter>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // Tab controller, registered without named parameters.
            builder.RegisterController<PreGameRackTabsController>();
            // Its pulser is the game's frame pulse, registered under the name "FramePulse".
            builder.RegisterController<PreGameRackModsController>()
                .WithResolveNamedParameter(typeof(Monosyne.IFramePulse), "FramePulse");
            // From here the bundle-side controllers that reach the layout view all take the named
            // "BingoRoomLayout" parameter.
            builder.RegisterController<PurchaseBundlesController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<SelectBundlesModeRackController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<SelectBundleRackController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // Namespace-qualified because PurchaseBundles and PurchaseCards each have an
            // InfoRackController, and likewise for the new-segment and wait rack controllers
            // below.
            builder.RegisterController<PurchaseBundles.Tabs.Info.InfoRackController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<PurchaseBundles.Tabs.NewSegment.NewSegmentRackController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<SelectBundleRackPurchaseController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<TutorialRackController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // The bundle wait rack controller has no layout parameter, unlike its neighbours.
            builder.RegisterController<PurchaseBundles.Tabs.Wait.WaitRackController>();
            // Card-purchase side: only PurchaseCardsController takes the layout view; its tab
            // controllers below are registered plainly.
            builder.RegisterController<PurchaseCardsController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<EventsInfoRackController>();
            builder.RegisterController<PurchaseCards.Tabs.Info.InfoRackController>();
            builder.RegisterController<PurchaseCards.Tabs.NewSegmentRackController>();
            builder.RegisterController<SelectCardRackController>();
            builder.RegisterController<PurchaseCards.Tabs.WaitRackController>();

            // Each view interface is bound through RegisterContentView rather than the plain
            // Register used above.
            builder.RegisterContentView<IPurchaseBundlesBaseView, PurchaseBundlesBaseView>();
            builder.RegisterContentView<IBuyCardIndicatorBadgeHolderView, BuyCardIndicatorBadgeHolderView>();
            builder.RegisterContentView<IBuyCardIndicatorView, BuyCardIndicatorView>();
            builder.RegisterContentView<IBuyCardAnimatedIndicatorView, BuyCardAnimatedIndicatorView>();
            builder.RegisterContentView<IBoostersInfoPage, BoostersInfoPage>();
            builder.RegisterContentView<ICommonInfoPage, CommonInfoPage>();
            builder.RegisterContentView<IInfoRackView, InfoRackView>();
            builder.RegisterContentView<INewSegmentRackView, NewSegmentRackView>();
            builder.RegisterContentView<IEventsTooltip, EventsTooltip>();
            builder.RegisterContentView<IModeSelectorView, ModeSelectorView>();
            builder.RegisterContentView<IModeSelectorClassicView, ModeSelectorClassicView>();
            // The bundle rack and select-bundle rack views bound here are the ones
            // SelectBundleRackController reaches through the layout's purchase bundles view.
            builder.RegisterContentView<IPurchaseBundleRackView, PurchaseBundleRackView>();
            builder.RegisterContentView<ISelectBundleRackView, SelectBundleRackView>();
            builder.RegisterContentView<IUnlockPanelView, UnlockPanelView>();
            builder.RegisterContentView<ITutorialRackView, TutorialRackView>();
            builder.RegisterContentView<IPurchaseCardsView, PurchaseCardsView>();
            builder.RegisterContentView<IStampView, StampView>();
            builder.RegisterContentView<IPreGameRackEventWidgetWrapView, PreGameRackEventWidgetWrapView>();
            // Last view binding; the module registers nothing else.
            builder.RegisterContentView<ITipsView, TipsView>();
        }
    }
}
